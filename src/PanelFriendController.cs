/*
 * Builds the scrolling Friends tab from FirebaseManager data. A reload clears the content, adds
 * the suggested-friend divider and requests the friend list. A coroutine polls FirebaseManager's
 * done flags before spawning rows. Friends are inserted at the top and up to three suggestions at
 * the bottom. Coroutines are started on SimulationInstanceBehaviour rather than on this component.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PanelFriendController : MonoBehaviour {
    [Header("Prefabs")]
    public GameObject friendItemPrefab;

    public GameObject suggestedFriendLinePrefab;

    [Space]
    [Header("UI")]
    public RectTransform content;

    public Text txtTotalFriend;

    /// <summary>
    /// Paging cursor into FirebaseManager.listFriendInfo; it is reset to 0 on each ReloadFriend.
    /// </summary>
    private int currentIndex = 0;

    private void Start() {
        this.ReloadFriend();
        this.ReloadSuggestFriend();
        this.UpdateUI();
    }

    void OnEnable() {
        this.txtTotalFriend.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    public void UpdateUI() {
        this.txtTotalFriend.text = PlayerDataManager.Instance.Current.listFriendId.Count.ToString();
    }

    private bool isFriend(string id) {
        return PlayerDataManager.Instance.Current.listFriendId.Contains(id);
    }

    /// <summary>
    /// Loads the next page of at most limitNumber entries from currentIndex. For example, with 45
    /// entries and currentIndex 30, length is 15, entries 30–44 are processed and currentIndex
    /// becomes 45. Entries whose id is no longer in listFriendId are skipped but still advance the
    /// cursor.
    /// </summary>
    public void LoadFriend(int limitNumber = 30) {
        List<FriendInfo> listFriendInfo = Singleton<FirebaseManager>.Instance.listFriendInfo;

        int length = listFriendInfo.Count - currentIndex;
        if (length > limitNumber) {
            length = limitNumber;
        }

        for (int i = currentIndex; i < currentIndex + length; i++) {
            if (this.isFriend(listFriendInfo[i].getSocialId)) {
                this.AddFriendToPanel(listFriendInfo[i]);
            }
        }

        currentIndex += length;
    }

    /// <summary>
    /// Shuffles FirebaseManager's list in place and takes its first three entries. Any that are
    /// already friends are skipped, so fewer than three may appear.
    /// </summary>
    public void LoadSuggestFriend() {
        List<FriendInfo> listSuggestFriend = Singleton<FirebaseManager>.Instance.listSuggestFriend;
        listSuggestFriend.Shuffle();
        int length = listSuggestFriend.Count;
        if (length > 3) {
            length = 3;
        }

        for (int i = 0; i < length; i++) {
            if (!this.isFriend(listSuggestFriend[i].getSocialId)) {
                this.AddSuggestFriendToPanel(listSuggestFriend[i]);
            }
        }
    }

    /// <summary>
    /// First-sibling insertion keeps friends above the divider and suggestions, and each later
    /// friend appears above the earlier ones.
    /// </summary>
    public void AddFriendToPanel(FriendInfo friend) {
        var friendItemPanel = Instantiate(friendItemPrefab, this.content);
        friendItemPanel.transform.SetAsFirstSibling();

        FriendItemController friendItemController = friendItemPanel.GetComponent<FriendItemController>();
        friendItemController.LoadInfo(friend);
        friendItemPanel.transform.localScale = Vector3.one;
    }

    public void AddSuggestFriendToPanel(FriendInfo friend) {
        var friendItemPanel = Instantiate(friendItemPrefab, this.content);
        friendItemPanel.transform.SetAsLastSibling();

        FriendItemController friendItemController = friendItemPanel.GetComponent<FriendItemController>();
        friendItemController.LoadInfo(friend);
        friendItemPanel.transform.localScale = Vector3.one;
    }

    #region firebase

    /// <summary>
    /// Destroy is deferred to the end of the frame, so old rows are still children when the new
    /// divider is added.
    /// </summary>
    public void ReloadFriend() {
        for (int i = 0; i < content.childCount; i++) {
            Destroy(content.GetChild(i).gameObject);
        }

        Instantiate(suggestedFriendLinePrefab, this.content);

        this.currentIndex = 0;
        Singleton<FirebaseManager>.Instance.GetAllFriend();
        // Started on SimulationInstanceBehaviour, so the wait continues even if this panel's
        // object is inactive.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.StartCoroutine(_ReloadFriend());
    }

    /// <summary>
    /// Polls each frame until FirebaseManager reports the friend list fetched, then waits another
    /// second before loading the first page of 30.
    /// </summary>
    IEnumerator _ReloadFriend() {
        while(!Singleton<FirebaseManager>.Instance.isGetAllFriendDone) {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        this.LoadFriend(30);

    }

    public void AddFriendFromId(string id) {
         MonoSingleton<SimulationInstanceBehaviour>.Instance.StartCoroutine(_FetchFriendDataFromId(id));
    }

    /// <summary>
    /// The fetch result is read from FirebaseManager.frienInfo. When it is null, no row is added,
    /// but the friend count is still refreshed.
    /// </summary>
    IEnumerator _FetchFriendDataFromId(string id) {
        Singleton<FirebaseManager>.Instance.GetOneFriendById(id);
        yield return new WaitForEndOfFrame();
        while(!Singleton<FirebaseManager>.Instance.isGetOneFriendDone) {
            yield return null;
        }

        if (Singleton<FirebaseManager>.Instance.frienInfo != null) {
            this.AddFriendToPanel(Singleton<FirebaseManager>.Instance.frienInfo);
        }

        this.UpdateUI();
    }

    public void ReloadSuggestFriend() {
        Singleton<FirebaseManager>.Instance.GetSuggestFriend();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.StartCoroutine(_ReloadSuggestFriend());
    }

    /// <summary>
    /// After suggestions load, the friend holder and dialog are hidden again if the dialog is
    /// currently closed.
    /// </summary>
    IEnumerator _ReloadSuggestFriend() {
        while(!Singleton<FirebaseManager>.Instance.isGetSuggestFriendDone) {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        this.LoadSuggestFriend();
        if (Singleton<DialogVisitorAndFriendController>.Instance.state == DialogVisitorAndFriendController.State.Close) {
            Singleton<DialogVisitorAndFriendController>.Instance.DisablePanelFriend();
            Singleton<DialogVisitorAndFriendController>.Instance.DisableDialog();
        }
    }

    public void OnTouchInviteFriend() {
        MonoSingleton<SocialController>.Instance.ShowInviteFriendView();
    }
    #endregion
}
