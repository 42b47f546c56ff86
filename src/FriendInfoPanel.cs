/*
 * Shows one player's name, level, rating and avatar, with add-friend and unfriend buttons.
 * Friendship is decided live from the player's saved listFriendId by social id. The buttons edit
 * that list directly, animate the buttons and a tick mark, and send analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class FriendInfoPanel : MonoBehaviour {
    public FriendData friendData;

    [Space]
    [Header("UI")]
    public Image imgAvatar;
    public Text txtName;
    public Text txtLevel;
    public Text txtTotalRating;
    public Button btnAddFriend;
    public Button btnUnfriend;

    public Text txtAddFriend;
    public Text txtUnFriend;

    public GameObject friendTick;

    /// <summary>
    /// The tick always starts shrunk to zero. For an existing friend the add button is kept but
    /// scaled to zero, and the unfriend button is shown; otherwise the add button is activated.
    /// </summary>
    public void LoadInfo(FriendData friendData) {
        this.friendData = friendData;
        this.txtName.text = friendData.displayName;
        this.txtLevel.text = friendData.level.ToString();
        this.txtTotalRating.text = friendData.totalRating.ToString();
        StartCoroutine(this.LoadAvatarFromUrl(friendData.avatarUrl));
        this.friendTick.transform.DOScale(0, 0.2f).SetEase(Ease.InBack);
        if (this.IsFriend == true) {
            this.btnUnfriend.gameObject.SetActive(true);
            this.btnAddFriend.transform.localScale = Vector2.zero;
        }else{
            this.btnAddFriend.gameObject.SetActive(true);
        }
    }

    private void OnEnable() {
        Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        this.txtUnFriend.text = Singleton<GameText>.Instance.TEXT_UN_FRIENDS;
        this.txtUnFriend.font = font;

        this.txtAddFriend.text = Singleton<GameText>.Instance.TEXT_ADD_FRIENDS;
        this.txtAddFriend.font = font;

        this.txtName.font = font;
        this.txtTotalRating.font = font;
        this.txtLevel.font = font;
    }

    /// <summary>
    /// Waits for the WWW download to finish, then wraps the whole texture in a sprite with its
    /// pivot at the bottom-left corner.
    /// </summary>
    public IEnumerator LoadAvatarFromUrl(string url) {
         WWW www = new WWW(url);
         yield return www;
         this.imgAvatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    }

    /// <summary>
    /// After adding the id, it clears FirebaseManager's isGetAllFriendDone. PanelFriendController's
    /// _ReloadFriend waits on that flag, so a friend reload waits for a fresh fetch.
    /// </summary>
    public void OnTouchAddFriend() {
        if (!this.IsFriend) {
            PlayerDataManager.Instance.Current.listFriendId.Add(this.friendData.getSocialId);
            this.btnAddFriend.gameObject.SetActive(false);
            this.friendTick.transform.DOScale(1, 0.2f);
            Singleton<FirebaseManager>.Instance.isGetAllFriendDone = false;
            Singleton<AnalyticManager>.Instance.SetAddFriendEvent(PlayerDataManager.Instance.Current.Level, this.friendData.level, "VISIT_HOUSE");
        }
    }

    /// <summary>
    /// The tick and unfriend button shrink together. When the button's 0.2 s shrink ends, it is
    /// deactivated and the add button reappears, scaled up to 0.7.
    /// </summary>
    public void OnTouchUnfriend() {
        if (this.IsFriend) {
            PlayerDataManager.Instance.Current.listFriendId.Remove(this.friendData.getSocialId);
            this.friendTick.transform.DOScale(0, 0.2f).SetEase(Ease.InBack);
            this.btnUnfriend.transform.DOScale(0, 0.2f)
                .OnComplete(() =>{
                    this.btnUnfriend.gameObject.SetActive(false);
                    this.btnAddFriend.gameObject.SetActive(true);
                    this.btnAddFriend.transform.DOScale(0.7f, 0.2f);
                });

            Singleton<AnalyticManager>.Instance.SetUnfriendEvent(PlayerDataManager.Instance.Current.Level, this.friendData.level);
        }
    }

    public bool IsFriend {
        get {
            return (PlayerDataManager.Instance.Current.listFriendId.Contains(this.friendData.getSocialId));
        }
        
    }
}
