/*
 * Presents one row of the friends list, used for both friends and suggested players. LoadInfo
 * fills the labels and starts the avatar download. OnEnable applies the font and localized labels,
 * and maps the stored garden name to a localized title. The buttons start a house visit through
 * FirebaseManager, or add the player as a friend and move the row to the top.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FriendItemController : MonoBehaviour {
	public FriendInfo friendInfo;

	[Space]
	[Header("UI")]
	public Image imgAvatar;
	public Text txtName;
	public Text txtLevel;
	public Text txtLastGarden;
	public Text txtTotalDog;
	public Text txtTotalRating;
	public Button btnVisit;
    public Button btnAddFriend;
    public Text TextVisit;
    public Text TextAddFriend;

    /// <summary>
    /// Stored by LoadInfo but turned into text only in OnEnable, so the garden label shows the
    /// value held at the most recent enable.
    /// </summary>
    protected string lastGarden;

    private void OnEnable() {
        Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        // Restarts the avatar download when the row is enabled with data but no sprite yet.
        if (this.imgAvatar.sprite == null && this.friendInfo != null) {
           StartCoroutine(this.LoadAvatarFromUrl(this.friendInfo.avatarUrl)); 
       }

        this.txtName.font = font;
        this.txtLevel.font = font;
        this.txtLastGarden.font = font;
        this.txtTotalDog.font = font;
        this.txtTotalRating.font = font;

        this.TextVisit.text = Singleton<GameText>.Instance.TEXT_VISIT;
        this.TextVisit.font = font;

        this.TextAddFriend.text = Singleton<GameText>.Instance.TEXT_ADD_FRIENDS;
        this.TextAddFriend.font = font;

        // Maps the stored English garden names to localized titles; any other value, including
        // null, leaves the label unchanged.
        switch (this.lastGarden) {
            case "Tea House":{
                this.txtLastGarden.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_TEAHOUSE;
                break;
            }
            case "River City":{
                this.txtLastGarden.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVECITY;
                break;
            }
            case "River Side":{
                this.txtLastGarden.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_RIVERSIDE;
                break;
            }
            case "Art Square":{
                this.txtLastGarden.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_ART;
                break;
            }
            case "Outdoor Playground":{
                this.txtLastGarden.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_OUTDOOR;
                break;
            }
            case "Royal Backyard":{
                this.txtLastGarden.text = Singleton<GameText>.Instance.TEXT_GARDENNAME_ROYAL;
                break;
            }
            default:break;
        }
    }

    public void LoadInfo(FriendInfo friendInfo) {
        this.friendInfo = friendInfo;
        this.txtName.text = friendInfo.displayName;
        this.txtLevel.text = friendInfo.level.ToString();
        this.lastGarden = friendInfo.lastGarden;
        this.txtTotalDog.text = friendInfo.totalDog.ToString();
        this.txtTotalRating.text = friendInfo.totalRating.ToString();
        // The add button is shown only when this social id is not already in the player's friend
        // list.
        this.btnAddFriend.gameObject.SetActive(!PlayerDataManager.Instance.Current.listFriendId.Contains(friendInfo.getSocialId));

        StartCoroutine(this.LoadAvatarFromUrl(friendInfo.avatarUrl));
    }

     public IEnumerator LoadAvatarFromUrl(string url) {
         WWW www = new WWW(url);
         yield return www;
         this.imgAvatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    }

    /// <summary>
    /// Requests the target's data from FirebaseManager and shows the dialog's one-second loading
    /// overlay. The visit button is locked for 2 s to stop repeat requests. The analytics source is
    /// the suggested list or the friend list, depending on current friendship.
    /// </summary>
    public void OnTouchVisit() {
    	Singleton<FirebaseManager>.Instance.FetchPlayerDataGetsocialFromId(this.friendInfo.getSocialId);

        this.btnVisit.interactable = false;
        this.Invoke ("EnableButtonVisit", 2f);
    	Singleton<DialogVisitorAndFriendController>.Instance.ShowLoadingOverlay();

        if (!PlayerDataManager.Instance.Current.listFriendId.Contains(this.friendInfo.getSocialId)) {
            Singleton<AnalyticManager>.Instance.SetVisitHouseEvent(PlayerDataManager.Instance.Current.Level, this.friendInfo.level, "SUGGESTED_FRIEND_LIST");
        }else{
            Singleton<AnalyticManager>.Instance.SetVisitHouseEvent(PlayerDataManager.Instance.Current.Level, this.friendInfo.level, "FRIEND_LIST");
        }
    }

    /// <summary>
    /// Also appends the row's info to FirebaseManager.listFriendInfo, then moves the row to the top
    /// of the list, where PanelFriendController places friends.
    /// </summary>
    public void OnTouchAddFriend() {
        if (!PlayerDataManager.Instance.Current.listFriendId.Contains(this.friendInfo.getSocialId)) {
            PlayerDataManager.Instance.Current.listFriendId.Add(this.friendInfo.getSocialId);
            Singleton<FirebaseManager>.Instance.listFriendInfo.Add(this.friendInfo);
            this.btnAddFriend.gameObject.SetActive(false);
            this.transform.SetAsFirstSibling();
            Singleton<AnalyticManager>.Instance.SetAddFriendEvent(PlayerDataManager.Instance.Current.Level, this.friendInfo.level, "SUGGESTED_FRIEND_LIST");
        }
    }

    private void EnableButtonVisit() {
        this.btnVisit.interactable = true;
    }
        
}
