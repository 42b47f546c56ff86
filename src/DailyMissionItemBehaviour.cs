/*
 * Shows and runs a single daily mission card: it picks or restores the player's current mission,
 * renders its text, reward and progress, and pays out the reward once progress reaches the target.
 * Start calls Init, which reads the saved mission state and either shows the active mission or a
 * locked "new mission" panel with a countdown to the refresh time. Progress changes arrive through
 * UpdateProgress, which triggers a pop-up banner; when the mission is complete, the banner's
 * animation chain calls ReceiveItemReward, then SaveReward, then Init again. The saved player
 * data, reached through PlayerDataManager, is the shared state, and every step that changes the
 * mission saves it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyMissionItemBehaviour : MonoBehaviour
{
	/// <summary>
	/// Exclusive upper bound for UnityEngine.Random.Range when drawing a config entry, so indices 0
	/// to 20 are drawn; config.dailyMissionData must hold at least 21 entries.
	/// </summary>
	const int MAX_DAILY_MISSION = 21;

	[SerializeField]
	private DailyMissionConfig config;
	public DailyMissionData missionData;
	[SerializeField]
	private Transform lightAnim;
	[SerializeField]
	private Transform rewardHolder;
	[SerializeField]
	private Image rewardIcon;
	[SerializeField]
	private Sprite[] rewardSprites;
	[SerializeField]
	private Text txtRewardNumber;
	[SerializeField]
	private Text txtMissionContent;
	[SerializeField]
	private Text txtMissionContentCenter;
	[SerializeField]
	private Text txtProgress;
	[SerializeField]
	private Image imgProgress;
	[SerializeField]
	private Image imgCollectItem;
	[SerializeField]
	private GridLayoutGroup gridLayout;
	[SerializeField]
	private RectTransform notificationHolder;
	[SerializeField]
	private RectTransform clothAppearHolder;
	[SerializeField]
	private CanvasGroup canvasGroup;
	[SerializeField]
	private Text txtTimer;
	[SerializeField]
	private GameObject availableTimer;

	//new mission
	[Space]
	[Header("New Mission")]
	[SerializeField]
	private Transform currentMission;
	[SerializeField]
	private Transform newMission;

	//action
	[Space]
	[Header("Action")]
	public Image imgButtonAction;
	public Sprite sprNormalButton;
	public Sprite sprFacebookButton;
	public Sprite sprTweeterButton;
	public Button btnActionNormal;
    public Text txtInButton;

	//group
	[Space]
	public Transform collectGroup;
	public Transform dressUpGroup;

	//Dress up mission
	[Space]
	[Header("Dress Up Mission")]
	public DressUpMissionController dressUpMissionController;

	/// <summary>
	/// Mission ids that the random pick skips. It is filled after a social mission is rewarded and
	/// is emptied only when the refresh countdown runs out in UpdateTimeRefreshMission.
	/// </summary>
	protected List<int> idMissionCompleted = new List<int>();

	private RectTransform rectTransform;
	/// <summary>
	/// The parent and anchored position the card returns to after the notification banner slides
	/// away; both are captured in Start.
	/// </summary>
	private Transform defaultParrent;
	private Vector3 defaultPos;
	private Vector3 defaultRewardHolderPos;
	/// <summary>
	/// When true, the card is currently reparented into notificationHolder as a banner.
	/// </summary>
	private bool isAvailable;

    public Text RewardText;

    /// <summary>
    /// Sibling slot recorded in Start after the card moves to index 2, so HideNotification can put
    /// the card back in the same place.
    /// </summary>
    protected int IdSlideIndex;


	/// <summary>
	/// Init runs before rectTransform and the default positions are captured. That order holds
	/// because Init calls UpdateProgress with false and does not move the card itself.
	/// </summary>
	private void Start()
    {
        transform.SetSiblingIndex(2);
		Init ();
		// Registers this card with the mission center so that controller can reach it.
		MissionCenterController.Instance.dailyMission = this;
		rectTransform = GetComponent<RectTransform> ();
		defaultParrent = transform.parent;
		defaultPos = rectTransform.anchoredPosition;
		defaultRewardHolderPos = rewardHolder.localPosition;
		// Starts a countdown label that repeats every half second for the whole life of the card,
		// whether or not a mission is active.
		StartCoutingAvailableTime ();

		// Add index where is added to scene
        IdSlideIndex = transform.GetSiblingIndex();
		
	}

	/// <summary>
	/// Reapplies the shared font and rebuilds the localized mission and button texts for the
	/// current mission type, using the same mapping as Init. For TimePlay it also rewrites the
	/// progress label in whole minutes.
	/// </summary>
	public void UpdateLanguage ()
	{
		Font font = FontManager.Instance.GetFont (FontType.PoesenOne);
		txtRewardNumber.font = font;
		txtMissionContent.font = font;
		txtMissionContentCenter.font = font;
		txtProgress.font = font;
		txtTimer.font = font;

        txtInButton.font = font;
        RewardText.text = GameText.Instance.TEXT_REWARD_TITLE;
        RewardText.font = font;
		string missionContent = string.Empty;
		switch(missionData.missionType) {
		case DailyMissionType.AskFriend:
			missionContent = GameText.Instance.TEXT_ASK_LIVES_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_ASK;
			break;
		case DailyMissionType.BuyComboCloth:
			missionContent = GameText.Instance.TEXT_DRESS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.CollectStar:
			missionContent = GameText.Instance.TEXT_COLLECT_STARS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_PLAY;
			break;
		case DailyMissionType.CreateTripped:
			missionContent = GameText.Instance.TEXT_CREATE_STRIPED_PIECES_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_PLAY;
			break;
		case DailyMissionType.LikeFanpage:
			missionContent = GameText.Instance.TEXT_LIKE_FANCY_DOGS_FANPAGE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_LIKE;
			break;
		case DailyMissionType.PlayBallMachine:
			missionContent = GameText.Instance.TEXT_USE_BALLMACHINE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayBalloon:
			missionContent = GameText.Instance.TEXT_USE_BALLOON_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayBeachBall:
			missionContent = GameText.Instance.TEXT_USE_BALLMACHINE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayChilli:
			missionContent = GameText.Instance.TEX_USE_CHILI_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayFirework:
			missionContent = GameText.Instance.TEXT_USE_FIREWORKS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayGiantBiscuit:
			missionContent = GameText.Instance.TEXT_USE_GIAINT_BISCUIT_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayMusicBox:
			missionContent = GameText.Instance.TEXT_USE_MUSIC_BOX_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlaySpringBoard:
			missionContent = GameText.Instance.TEXT_USE_SPRING_BOARD_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlaySquirrel:
			missionContent = GameText.Instance.TEXT_USE_ROBOT_SQUIRREL_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayTrampoline:
			missionContent = GameText.Instance.TEXT_USE_TRAMPOLINE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.SharePic:
			missionContent = GameText.Instance.TEXT_SHARE_PHOTO_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_SHARE;
			break;
		case DailyMissionType.TimePlay:
			missionContent = GameText.Instance.TEXT_PLAY_ONE_HOUR_MISSIONS;
			txtInButton.text = string.Empty;
			// Integer division truncates, so an elapsed difference of 150 shows as 2 minutes.
			txtProgress.text = string.Format(
				"{0} {1}",
				(int)((PlayerDataManager.Instance.Current.totalTimePlay - PlayerDataManager.Instance.Current.timeStartMission)/60),
				GameText.Instance.TEXT_MINUTE_MISSION
			);
			break;
		case DailyMissionType.Tweet:
			missionContent = GameText.Instance.TEXT_TWEET_FANCYDOGS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_TWEET;
			break;
		case DailyMissionType.UnlockChest:
			missionContent = GameText.Instance.TEXT_WIN_CHEST_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_PLAY;
			break;
		case DailyMissionType.UpgradeBuilding:
			missionContent = GameText.Instance.TEXT_UPGRADE_DECORATIONS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_UPGRADE;
			break;
		case DailyMissionType.UseToy:
			missionContent = GameText.Instance.TEXT_USE_TOYS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		}
		// The localized template may hold a {0} placeholder for the target quantity. If
		// string.Format throws on the template, the raw template is shown unchanged.
		try {
			txtMissionContent.text = string.Format (missionContent, missionData.quantity);
		} catch {
			txtMissionContent.text = missionContent;
		}

		txtMissionContentCenter.text = txtMissionContent.text;
	}

	/// <summary>
	/// Builds the card from saved state. If no mission is currently available, it shows the locked
	/// panel and polls for the refresh time instead. Otherwise it loads or generates a mission and
	/// lays out the reward, button, texts and progress widgets for it.
	/// </summary>
	private void Init()
    {
		if (!IsAvailable ()) {
			DisableMission ();
			StartCoutingTime ();
			return;
		} else {
			EnableMission ();
		}

		// A new mission is drawn when there is none, when the saved one is finished, or when the
		// refresh deadline has passed. Otherwise the saved mission is reused, so progress survives
		// restarts.
		if (PlayerDataManager.Instance.Current.dailyMissionData == null || PlayerDataManager.Instance.Current.dailyMissionData.isFinish || NeedToRefreshMission ()) {
            GenerateNewMission();
		} else {
			missionData = PlayerDataManager.Instance.Current.dailyMissionData;
			if (missionData.missionType == DailyMissionType.BuyComboCloth) {
				dressUpMissionController.ReloadMission ();
			}
		}

		// Dress-up missions always pay diamonds, take the amount from the dress-up controller's
		// current outfit, and count as a single step, whatever the config entry says.
		if (missionData.missionType == DailyMissionType.BuyComboCloth) {
			missionData.rewardType = DailyMissionRewardType.Diamond;
			missionData.numRewward = dressUpMissionController.missionCloth.diamondReward;
			missionData.quantity = 1;
		}

		// Passing false refreshes the progress bar without popping up the notification banner
		// during setup.
		UpdateProgress (false);
		switch (missionData.missionType) {
		case DailyMissionType.AskFriend:
			imgButtonAction.sprite = sprFacebookButton;
			break;
		case DailyMissionType.Tweet:
			imgButtonAction.sprite = sprTweeterButton;
			break;
		default:
			imgButtonAction.sprite = sprNormalButton;
			break;
		}

		// The reward enum's integer value indexes rewardSprites, so the array order must follow
		// the enum order.
		rewardIcon.sprite = rewardSprites [(int)missionData.rewardType];
		txtRewardNumber.text = string.Format("x{0}", missionData.numRewward);
		// An unlimited-life reward has no count, so the "xN" label is blanked.
		if (missionData.rewardType == DailyMissionRewardType.UnlimitLife) {
			txtRewardNumber.text = string.Empty;
		}

		// The action button appears only when the mission defines a button type and non-empty
		// button text.
		btnActionNormal.gameObject.SetActive(
			missionData.buttonType != DailyMissionButtonType.None &&
			!string.IsNullOrEmpty (missionData.textInActionButton)
		);

		//Change image from collect type
		imgCollectItem.sprite = GetSpriteFromMission (missionData.id);
		// Missions with no collect sprite in the config get the item image hidden.
		imgCollectItem.gameObject.SetActive (imgCollectItem.sprite != null);

		// Set text and action
		
		string missionContent = string.Empty;
		switch(missionData.missionType) {
		case DailyMissionType.AskFriend:
			missionContent = GameText.Instance.TEXT_ASK_LIVES_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_ASK;
			break;
		case DailyMissionType.BuyComboCloth:
			missionContent = GameText.Instance.TEXT_DRESS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.CollectStar:
			missionContent = GameText.Instance.TEXT_COLLECT_STARS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_PLAY;
			break;
		case DailyMissionType.CreateTripped:
			missionContent = GameText.Instance.TEXT_CREATE_STRIPED_PIECES_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_PLAY;
			break;
		case DailyMissionType.LikeFanpage:
			missionContent = GameText.Instance.TEXT_LIKE_FANCY_DOGS_FANPAGE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_LIKE;
			break;
		case DailyMissionType.PlayBallMachine:
			missionContent = GameText.Instance.TEXT_USE_BALLMACHINE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayBalloon:
			missionContent = GameText.Instance.TEXT_USE_BALLOON_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayBeachBall:
			missionContent = GameText.Instance.TEXT_USE_BALLMACHINE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayChilli:
			missionContent = GameText.Instance.TEX_USE_CHILI_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayFirework:
			missionContent = GameText.Instance.TEXT_USE_FIREWORKS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayGiantBiscuit:
			missionContent = GameText.Instance.TEXT_USE_GIAINT_BISCUIT_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayMusicBox:
			missionContent = GameText.Instance.TEXT_USE_MUSIC_BOX_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlaySpringBoard:
			missionContent = GameText.Instance.TEXT_USE_SPRING_BOARD_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlaySquirrel:
			missionContent = GameText.Instance.TEXT_USE_ROBOT_SQUIRREL_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.PlayTrampoline:
			missionContent = GameText.Instance.TEXT_USE_TRAMPOLINE_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		case DailyMissionType.SharePic:
			missionContent = GameText.Instance.TEXT_SHARE_PHOTO_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_SHARE;
			break;
		case DailyMissionType.TimePlay:
			missionContent = GameText.Instance.TEXT_PLAY_ONE_HOUR_MISSIONS;
			txtInButton.text = string.Empty;
			break;
		case DailyMissionType.Tweet:
			missionContent = GameText.Instance.TEXT_TWEET_FANCYDOGS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_TWEET;
			break;
		case DailyMissionType.UnlockChest:
			missionContent = GameText.Instance.TEXT_WIN_CHEST_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_PLAY;
			break;
		case DailyMissionType.UpgradeBuilding:
			missionContent = GameText.Instance.TEXT_UPGRADE_DECORATIONS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_UPGRADE;
			break;
		case DailyMissionType.UseToy:
			missionContent = GameText.Instance.TEXT_USE_TOYS_MISSIONS;
			txtInButton.text = GameText.Instance.TEXT_BUTTON_ACTION_BUY;
			break;
		}
		try {
			txtMissionContent.text = string.Format (missionContent, missionData.quantity);
		} catch {
			txtMissionContent.text = missionContent;
		}

		txtMissionContentCenter.text = txtMissionContent.text;

		// Chooses one of three layouts. For example, quantity 5 shows the collect group and the
		// top text; quantity 1 shows only the centered text; a dress-up mission shows the dress-up
		// group and the top text.
		collectGroup.gameObject.SetActive (missionData.quantity > 1 && missionData.missionType != DailyMissionType.BuyComboCloth);
		dressUpGroup.gameObject.SetActive (missionData.missionType == DailyMissionType.BuyComboCloth);
		txtMissionContentCenter.gameObject.SetActive (missionData.quantity <= 1 && missionData.missionType != DailyMissionType.BuyComboCloth);
		txtMissionContent.gameObject.SetActive (missionData.quantity > 1 || missionData.missionType == DailyMissionType.BuyComboCloth);

		// Lets the mission center route progress events of this type to the card.
		MissionCenterController.Instance.RegisterListener (missionData.missionType);
		if (missionData.missionType == DailyMissionType.TimePlay) {
			// TimePlay progress is polled every 10 seconds, starting at once, instead of being
			// pushed by events.
			InvokeRepeating ("UpdateTimeProgress", 0, 10);
		}
	}

	/// <summary>
	/// Linear search of the config by mission id. It returns the first matching entry's collect
	/// sprite, or null when the id is absent.
	/// </summary>
	public Sprite GetSpriteFromMission(int id) {
		for (int i = 0; i < config.dailyMissionData.Length; i++) {
			if (config.dailyMissionData [i].id == id) {
				return config.dailyMissionData [i].sprItemCollect;
			}
		}
		return null;
	}

	/// <summary>
	/// Draws a fresh mission, avoids types that cannot be completed right now, resets its progress,
	/// stores it as the player's current mission and saves. If an unfinished mission is being
	/// replaced, that mission is first reported to analytics as not completed.
	/// </summary>
	public void GenerateNewMission()
    {
		if (PlayerDataManager.Instance.Current.dailyMissionData != null && !PlayerDataManager.Instance.Current.dailyMissionData.isFinish)
        {
            Singleton<AnalyticManager>.Instance.SetDailyMissionResultEvents(false, PlayerDataManager.Instance.Current.dailyMissionData.idString);
		}

		// set default value
		PlayerDataManager.Instance.Current.dressUpMissionId = 0;

		// With no exclusions, any of the first 21 config entries can be drawn. Otherwise the
		// excluded ids are removed first, with a fallback to the full range if nothing is left.
		if (idMissionCompleted.Count == 0) {
			missionData = config.dailyMissionData [UnityEngine.Random.Range (0, MAX_DAILY_MISSION)];
		} else {
			List<DailyMissionData> lstDailyMission =  new List<DailyMissionData> (config.dailyMissionData);
			try {
				for (int i = 0; i < lstDailyMission.Count; i++) {
					if (idMissionCompleted.Contains (lstDailyMission[i].id)) {
						// Stepping i back after RemoveAt makes the loop re-check the element that
						// slid into the removed slot; without it, adjacent excluded ids would be
						// skipped.
						lstDailyMission.RemoveAt (i);
						i--;
					}
				}
			} catch {
			}

			if (lstDailyMission.Count > 0) {
				missionData = lstDailyMission [UnityEngine.Random.Range (0, lstDailyMission.Count)];
			} else {
				missionData = config.dailyMissionData [UnityEngine.Random.Range (0, MAX_DAILY_MISSION)];
			}
		}

        // Each of these loops redraws from the full config until the type is acceptable: no
        // building upgrades when fewer than 4 buildings remain unfinished, no dress-up when the
        // controller has none available, and no like or tweet missions once the player has already
        // done them.
        if (GameUtils.GetNumberOfBuildingNotFinish () < 4) {
			while (missionData.missionType == DailyMissionType.UpgradeBuilding) {
				missionData = config.dailyMissionData [UnityEngine.Random.Range (0, MAX_DAILY_MISSION)];
			}
		}

		if (!dressUpMissionController.IsMissionAvailable ()) {
			while (missionData.missionType == DailyMissionType.BuyComboCloth) {
				missionData = config.dailyMissionData [UnityEngine.Random.Range (0, MAX_DAILY_MISSION)];
			}
		}

		if (PlayerDataManager.Instance.Current.isLikedPage) {
			while (missionData.missionType == DailyMissionType.LikeFanpage) {
				missionData = config.dailyMissionData [UnityEngine.Random.Range (0, MAX_DAILY_MISSION)];
			}
		}

		if (PlayerDataManager.Instance.Current.isTweetPage) {
			while (missionData.missionType == DailyMissionType.Tweet) {
				missionData = config.dailyMissionData [UnityEngine.Random.Range (0, MAX_DAILY_MISSION)];
			}
		}

		// A dress-up mission also needs its own outfit target generated by the controller.
		if (missionData.missionType == DailyMissionType.BuyComboCloth) {
			dressUpMissionController.GenerateNewMission ();
		}

		missionData.progress = 0;
		missionData.isFinish = false;
		PlayerDataManager.Instance.Current.dailyMissionData = missionData;
		// The deadline moves to tomorrow only if it has already passed, so a mission replaced
		// during the day keeps the current deadline.
		if (GameUtils.getCurrentTimeSecondLocalTime () > PlayerDataManager.Instance.Current.timeToRefreshDailyMission) {
			PlayerDataManager.Instance.Current.timeToRefreshDailyMission = GameUtils.getTomorrowTimeSecond ();
		}

		MissionCenterController.Instance.missionData = missionData;
		if (missionData.missionType == DailyMissionType.TimePlay) {
			// TimePlay measures elapsed play time from this snapshot of the running total.
			PlayerDataManager.Instance.Current.timeStartMission = (int)PlayerDataManager.Instance.Current.totalTimePlay;
		}
		PlayerDataManager.Instance.Save ();
    }

	/// <summary>
	/// Strictly greater, so the mission refreshes only after the deadline second itself.
	/// </summary>
	bool NeedToRefreshMission() {
		return GameUtils.getCurrentTimeSecondLocalTime () > PlayerDataManager.Instance.Current.timeToRefreshDailyMission;
	}

	/// <summary>
	/// Ready when progress meets or passes the target, e.g. 5 of 5, or 6 of 5.
	/// </summary>
	bool CanClaimReward() {
		return missionData.progress >= missionData.quantity; 
	}

	/// <summary>
	/// Redraws the count and animates the fill over half a second. For example, progress 3 of
	/// quantity 5 shows "3/5" and fills to 0.6. By default it also schedules the notification
	/// banner.
	/// </summary>
	public void UpdateProgress(bool showNotification = true)
    {
		// TimePlay skips this because UpdateTimeProgress draws its progress from play time instead
		// of the progress counter.
		if (missionData.missionType != DailyMissionType.TimePlay)
        {
			txtProgress.text = string.Format("{0}/{1}", missionData.progress, missionData.quantity);
			imgProgress.DOFillAmount ((float)missionData.progress / (float)missionData.quantity, 0.5f);
		}
		if (showNotification)
        {
			ShowNotification ();
		}
	}

	/// <summary>
	/// Runs every 10 seconds while a TimePlay mission is active. The bar fills over 3600 of elapsed
	/// play-time units, e.g. 1800 gives 30 minutes on the label and a half-full bar. Past the hour
	/// it posts OnTimePlay on every tick until the mission becomes claimable.
	/// </summary>
	void UpdateTimeProgress() {
		txtProgress.text = string.Format(
			"{0} {1}",
			(int)((PlayerDataManager.Instance.Current.totalTimePlay - PlayerDataManager.Instance.Current.timeStartMission)/60),
			GameText.Instance.TEXT_MINUTE_MISSION
		);

		if (missionData.missionType == DailyMissionType.TimePlay) {
			imgProgress.DOFillAmount ((float)(PlayerDataManager.Instance.Current.totalTimePlay - PlayerDataManager.Instance.Current.timeStartMission) / 3600, 0.5f);
			if (PlayerDataManager.Instance.Current.totalTimePlay > PlayerDataManager.Instance.Current.timeStartMission + 3600 && !CanClaimReward ()) {
				EventDispatcher.Instance.PostEvent (EventID.OnTimePlay);
			}
		} else {
			// If the mission is no longer TimePlay, the repeating call stops itself.
			CancelInvoke ("UpdateTimeProgress");
		}
	}

    private bool isShow = false;

	/// <summary>
	/// Requests the banner only while a mission is available and the basic tutorial is finished.
	/// The _showNotification flag keeps a second request from starting another coroutine while one
	/// is pending.
	/// </summary>
	public void ShowNotification()
    {
		if (!IsAvailable()) {
			return;
		}

		if (!PlayerDataManager.Instance.Current.IsFinishBasicTutorial)
			return;

		if (!_showNotification) {
			StartCoroutine (WaitingForShowNotification ());
		}
	}

	bool _showNotification = false;
	/// <summary>
	/// Waits one second and then frame by frame until no dialog is open. It then either reschedules
	/// the reward on an already visible banner or slides the card in as a new banner, and schedules
	/// the banner to hide after 2.5 seconds.
	/// </summary>
	IEnumerator WaitingForShowNotification() {
		_showNotification = true;
		yield return new WaitForSeconds (1f);
		while (true) {
			if (AppManager.mCurrentActiveDialog != null) {
				yield return null;
			} else {
				break;
			}
		}
        
		CancelInvoke ("HideNotification");
		Invoke ("HideNotification", 2.5f);
		// The action button is hidden while the card acts as a banner; HideNotification restores
		// it.
		btnActionNormal.gameObject.SetActive (false);
		if (isShow) {
			if (CanClaimReward ()) {
				CancelInvoke ("ReceiveItemReward");
				Invoke ("ReceiveItemReward", 1f);
			}
		} else {
			if (missionData.missionType == DailyMissionType.TimePlay) {
				if (PlayerDataManager.Instance.Current.totalTimePlay > PlayerDataManager.Instance.Current.timeStartMission + 3600) {
					// Once the hour has passed, the label shows 60 minutes instead of the running
					// count.
					txtProgress.text = string.Format ("60 min");
				}
			}
			isShow = true;
			// The card is moved into the notification holder at double scale, starts 500 units
			// above and slides down over half a second. The reward starts one second after it
			// lands, if the mission is complete.
			rectTransform.SetParent (notificationHolder);
			rectTransform.localScale = Vector2.one * 2f;
			rectTransform.anchoredPosition = new Vector2 (0, 500);
			// DOComplete finishes any running tween on the card first, so a half-finished hide
			// cannot fight this move.
			rectTransform.DOComplete ();
            rectTransform.DOLocalMoveY(0, 0.5f).OnComplete (()=> {
				if (CanClaimReward ()) {
					CancelInvoke ("ReceiveItemReward");
					Invoke ("ReceiveItemReward", 1f);
                }
            });

			// hide SimulationInstance HUD
            MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive (false);
			// Dress-up missions refresh their outfit status whenever the banner appears.
			if (missionData.missionType == DailyMissionType.BuyComboCloth) {
				dressUpMissionController.UpdateMissionStatus ();
			}
		}
		_showNotification = false;
	}

	/// <summary>
	/// Slides the banner up by 500 units. It then restores the card's parent, position and sibling
	/// slot, fades it back in, shows the simulation HUD again and restores the action button's
	/// visibility. It does nothing if no banner is showing.
	/// </summary>
	public void HideNotification()
    {
		if (isShow) {
			rectTransform.DOComplete ();
			rectTransform.DOLocalMoveY (500, 0.5f).OnComplete (() => {
				rectTransform.SetParent (defaultParrent);
				rectTransform.localScale = Vector2.one * 2f;
				rectTransform.anchoredPosition = defaultPos;
                rectTransform.SetSiblingIndex(IdSlideIndex);
				isShow = false;
                canvasGroup.DOFade(1f, 0.5f);

				// show SimulationInstance HUD
				MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive (true);

                btnActionNormal.gameObject.SetActive(missionData.buttonType != DailyMissionButtonType.None &&
                    !string.IsNullOrEmpty(missionData.textInActionButton));
                 
            });
		}
	}

	/// <summary>
	/// Plays the reward sequence. The card fades out while the reward icon moves to the center of
	/// clothAppearHolder at 4 times its size. SaveReward runs at 1.3 seconds. At 2 seconds the icon
	/// and light shrink away over half a second, and then the card is reset and rebuilt with Init.
	/// </summary>
	public void ReceiveItemReward() {
        
        canvasGroup.DOFade (0,0.5f);
		rewardHolder.SetParent (clothAppearHolder);
		rewardHolder.DOScale (4f, 0.5f);
		rewardHolder.DOLocalMove (Vector3.zero, 0.5f);
        
     
		lightAnim.gameObject.SetActive (true);
		lightAnim.DOScale (0.5f, 0.4f);
		
		Invoke("SaveReward", 1.3f);
		lightAnim.DOScale (0, 0.5f).SetDelay (2f);
		rewardHolder.DOScale (0, 0.5f).SetDelay (2f).OnComplete (() => {
            HideNotification();
			// The reward icon goes back under the mission panel at its original position and
			// scale, ready for the next mission.
			rewardHolder.SetParent (currentMission);
			rewardHolder.localPosition = defaultRewardHolderPos;
			rewardHolder.localScale = Vector2.one;
		    if(missionData!=null)
            {
            // After a like, tweet or share mission, ids 1, 10 and 11 are excluded from the next
            // draws. The refresh deadline is also set to 0, so the following Init sees it as
            // passed and generates a new mission at once instead of locking the card.
            if (missionData.missionType == DailyMissionType.LikeFanpage || missionData.missionType == DailyMissionType.Tweet || missionData.missionType == DailyMissionType.SharePic)
            {
                   
                    idMissionCompleted.Add(1);
                    idMissionCompleted.Add(10);
                    idMissionCompleted.Add(11);
                    PlayerDataManager.Instance.Current.timeToRefreshDailyMission = 0;
            }
            }
            // Init runs after SaveReward has already marked the mission finished, so without the
            // deadline reset above the card shows the locked countdown panel.
            Init ();
			
		});
	}

	/// <summary>
	/// Pays the reward, reports the completion to analytics, stops listening for this mission type
	/// and marks the saved mission finished. It also records one-time facts: a finished outfit id
	/// for dress-up, and the like or tweet flag that keeps those types out of later draws. Then it
	/// saves.
	/// </summary>
	private void SaveReward() {
		switch (missionData.rewardType) {
		case DailyMissionRewardType.Coin:
			PlayerDataManager.Instance.Current.coin += missionData.numRewward;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect (rewardHolder.position, 3);
            break;
		case DailyMissionRewardType.Diamond:
                MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect (rewardHolder.position, 3);
                PlayerDataManager.Instance.Current.diamond += missionData.numRewward;
			break;
		case DailyMissionRewardType.UnlimitLife:
			GameUtils.SetUnlimitedTime (1f);
			break;
		}
        Singleton<AnalyticManager>.Instance.SetDailyMissionResultEvents (true, missionData.idString);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond (true);

		MissionCenterController.Instance.RemoveListener (missionData.missionType);

		PlayerDataManager.Instance.Current.dailyMissionData.isFinish = true;

		// An outfit id is added only once, and the current outfit id is cleared only when it is
		// added.
		if (missionData.missionType == DailyMissionType.BuyComboCloth && !PlayerDataManager.Instance.Current.listFinishDressUpMission.Contains(PlayerDataManager.Instance.Current.dressUpMissionId)) {
			PlayerDataManager.Instance.Current.listFinishDressUpMission.Add (PlayerDataManager.Instance.Current.dressUpMissionId);
			PlayerDataManager.Instance.Current.dressUpMissionId = 0;
		}

		if (missionData.missionType == DailyMissionType.LikeFanpage) {
			PlayerDataManager.Instance.Current.isLikedPage = true;
		} else if (missionData.missionType == DailyMissionType.Tweet) {
			PlayerDataManager.Instance.Current.isTweetPage = true;
		}
		PlayerDataManager.Instance.Save ();
	}

	/// <summary>
	/// True when there is no saved mission, when the saved one is still unfinished, or when the
	/// refresh deadline has passed. A finished mission before the deadline makes the card
	/// unavailable.
	/// </summary>
	bool IsAvailable() {
		return PlayerDataManager.Instance.Current.dailyMissionData == null || !PlayerDataManager.Instance.Current.dailyMissionData.isFinish || GameUtils.getCurrentTimeSecondLocalTime () > PlayerDataManager.Instance.Current.timeToRefreshDailyMission;
	}

	/// <summary>
	/// Shows the locked new-mission panel in place of the current mission and hides the
	/// availability timer.
	/// </summary>
	void DisableMission() {
		currentMission.gameObject.SetActive (false);
		newMission.gameObject.SetActive (true);
		availableTimer.gameObject.SetActive (false);
	}

	void EnableMission() {
		currentMission.gameObject.SetActive (true);
		newMission.gameObject.SetActive (false);
	}

	/// <summary>
	/// Polled every minute while the card is locked. Once the deadline is reached, it clears the
	/// exclusion list, stops polling, rebuilds the card and asks the mission center to present the
	/// new mission.
	/// </summary>
	void UpdateTimeRefreshMission() {
		int seconds = PlayerDataManager.Instance.Current.timeToRefreshDailyMission - GameUtils.getCurrentTimeSecondLocalTime ();
		if (seconds <= 0) {
			idMissionCompleted = new List<int>();
			CancelInvoke ("UpdateTimeRefreshMission");
			Init ();
			MissionCenterController.Instance.ShowCurrentDailyMissionAtFirstTime ();
		}
	}

	void StartCoutingTime() {
		InvokeRepeating ("UpdateTimeRefreshMission", 0, 60);
	}

	void StartCoutingAvailableTime() {
		InvokeRepeating ("UpdateAvailableTime", 0f, 0.5f);
	}

	/// <summary>
	/// Writes the time left until the refresh deadline as hours, minutes and seconds. When no time
	/// is left, the label keeps its last value.
	/// </summary>
	void UpdateAvailableTime() {
		int seconds = PlayerDataManager.Instance.Current.timeToRefreshDailyMission - GameUtils.getCurrentTimeSecondLocalTime ();
		if (seconds > 0) {
			string hour = string.Empty;
			string min = string.Empty;
			string sec = string.Empty;
			GameUtils.formatTimeHHMM (seconds, ref hour, ref min, ref sec, true);
			txtTimer.text = string.Format ("{0}:{1}:{2}", hour, min, sec);	
		}
	}

	/// <summary>
	/// Closes the mission dialog first; only in that dialog's close callback is the active-dialog
	/// marker cleared, the simulation UI shown and the mission's action run.
	/// </summary>
	public void OnClickButtonAction() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogMission.hideWithAction(() =>
        {
            AppManager.mCurrentActiveDialog = null;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            DoAction();
        });
		   
	}

	/// <summary>
	/// Sends the player to wherever the current mission type can be progressed. Toy missions open
	/// the toy shop on the item id passed here, and UseToy opens the shop with no item selected.
	/// </summary>
	private void DoAction() {
		switch (missionData.missionType) {
		case DailyMissionType.LikeFanpage:
			LikeFanpage ();
			break;
		case DailyMissionType.CollectStar:
		case DailyMissionType.CreateTripped:
		case DailyMissionType.UnlockChest:
			OpenPlayDialog ();
			break;
		case DailyMissionType.Tweet:
			Tweet ();
			break;
		case DailyMissionType.UpgradeBuilding:
			OpenUpgradeDecorDialog ();
			break;
		case DailyMissionType.AskFriend:
			OpenAskDialog ();
			break;
		case DailyMissionType.PlayBallMachine:
			OpenToyShop ("BallMachine");
			break;
		case DailyMissionType.PlayBalloon:
			OpenToyShop ("Candy");
			break;
		case DailyMissionType.PlayBeachBall:
			OpenToyShop ("BeachBall");
			break;
		case DailyMissionType.PlayChilli:
			OpenToyShop ("chili");
			break;
		case DailyMissionType.PlayFirework:
			OpenToyShop ("Firework");
			break;
		case DailyMissionType.PlayGiantBiscuit:
			OpenToyShop ("BigPotion");
			break;
		case DailyMissionType.PlayMusicBox:
			OpenToyShop ("musicBox");
			break;
		case DailyMissionType.PlayTrampoline:
			OpenToyShop ("SpringBoard");
			break;
		case DailyMissionType.PlaySquirrel:
			OpenToyShop ("MachineMouse");
			break;
		case DailyMissionType.PlaySpringBoard:
			OpenToyShop ("Trampoline");
			break;
		case DailyMissionType.UseToy:
			OpenToyShop ();
			break;
		case DailyMissionType.BuyComboCloth:
			Dress ();
			break;
		}
	}

	void OpenPlayDialog() {
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI (false, true, true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable ();
	}

	protected bool IsTweet = false;
	protected bool IsLike = false;
	/// <summary>
	/// The flag is turned into an OnLikePage event when OnApplicationPause next runs with true.
	/// </summary>
	void LikeFanpage() {
		ShareApp.OpenFanpageFacebook ();
		IsLike = true;
	}

	void Tweet() {
		ShareApp.Share (ShareApp.ShareAppProvider.TWITTER, string.Empty, GameText.Instance.TEXT_PLAYING_FANCYDOGS, string.Empty, string.Empty, false);
		IsTweet = true;
	}

	/// <summary>
	/// Unity passes true when the application is paused, so the like and tweet flags are turned
	/// into progress events as the app leaves the foreground. Each event is posted once, and then
	/// its flag is cleared.
	/// </summary>
	void OnApplicationPause(bool resume) {
		if (resume) {
			if (IsTweet) {
				EventDispatcher.Instance.PostEvent (EventID.OnTweet);	
				IsTweet = false;
			}
			if (IsLike) {
				EventDispatcher.Instance.PostEvent (EventID.OnLikePage);
				IsLike = false;
			}
		}
	}

	void OpenUpgradeDecorDialog() {
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI (false, true, true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogBuilding.enable ();
	}

	/// <summary>
	/// Opens the shop on the toy tab and, when an id is given, shows that item's details.
	/// </summary>
	void OpenToyShop(string id = "") {
		MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop (OpenShopTo.Toy);
		if (!string.IsNullOrEmpty (id)) {
			ToyShop.Instance.ShowItemDetail (id);
		}
	}

	/// <summary>
	/// When the player is logged in to Facebook, this opens the ask-friends dialog directly.
	/// Otherwise it first asks the player to log in, then opens the dialog on success or shows an
	/// error alert on failure. The UI was hidden before either branch, so every exit path,
	/// including declining or closing the prompt, calls showUI to bring it back.
	/// </summary>
	void OpenAskDialog() {
		if (MonoSingleton<SocialController>.Instance.isUserLoggedInFacebook ()) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI (false, true, true);
			DialogAskFriendBehaviour dialog = AppManager.ShowDialog<DialogAskFriendBehaviour> ("prefabs/simulation/DialogAskFriends");
				dialog.setAction (() =>
				{
					MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI ();
				});
		} else {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI (false, true, true);            
			AppManager.ShowYesNo (GameText.Instance.TEXT_FACEBOOK_LOGIN_REQUIRE, GameText.Instance.TEXT_DES_FACEBOOK_GET_LIVES,
	                     ()=>{
		                    //from simulation
                            MonoSingleton<SocialController>.Instance.loginWithGetSocial(()=>{
			                DialogAskFriendBehaviour dialog = AppManager.ShowDialog<DialogAskFriendBehaviour>("prefabs/simulation/DialogAskFriends");
				              dialog.setAction(() =>
				              {
					         MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
				              });
                            }, ()=>{
				            AppManager.ShowAlert(GameText.Instance.TEXT_LOGIN_ERROR_TITLE,GameText.Instance.TEXT_LOGIN_ERROR_MESSAGE,
					            ()=>{
					             MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
				                },()=>{	
					            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
				                });
                            });
	                      }
	                     ,() =>{
		                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
	                      },() =>
	                      {
		                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
                          },"");
		}
	}

	/// <summary>
	/// Hands the dress-up action to the dress-up mission controller.
	/// </summary>
	void Dress() {
		dressUpMissionController.OnDress ();
	}
}
