/*
 * Drives a slide-in social dialog with a Visitors tab and a Friends tab. OpenDialog slides the
 * dialog to openPos, shows the visitor tab, dims the scene and blocks world dragging and raycasts.
 * CloseDialog slides it back and restores them once the tween ends. A leftward swipe or the
 * navigate button also closes it. The shared `state` field only flips to Open or Close when a
 * slide tween completes. The class also keeps a weekly rating event in PlayerDataManager. When the
 * stored end time passes, it resets the weekly counters, draws a new reward list and clears the
 * reviews.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
	public class DialogVisitorAndFriendController : Singleton<DialogVisitorAndFriendController> {
		#region Attribute

		/// <summary>
		/// Open and Close are set only in the OnComplete of the slide tweens, so the value stays
		/// unchanged while the dialog is still moving.
		/// </summary>
		public enum State {
			Open,
			Close
		}

		public State state;

		[Header("Panel")]
		public PanelVisitorController panelVisitors;

		public PanelFriendController panelFriends;
		public GameObject visitorHolder;
		public GameObject friendHolder;
		public RatingRewardController ratingRewardController;

		[Header("Tab")]
		public TabButtonVisitor tabVisitor;

		public TabButtonVisitor tabFriend;

		[Space]
		[Header("UI")]
		public Image blackOverlay;

		/// <summary>
		/// Slid between closePos and openPos by DOAnchorPos over 0.25 s, and deactivated once it
		/// reaches closePos.
		/// </summary>
		public RectTransform dialog;
		public Vector2 closePos;
		public Vector2 openPos;
		public Image imgLoading;

		[Space]
		public Image imageButtonNavi;
		public GameObject buttonNavi;

		[Space]
		[Header("Info")]
		public Image blackInfoOverlay;
		public RectTransform panelInfo;

		[Space]
		[Header("Reward")]
		public GameObject dialogRatingReward;
		public RatingRewardConfig[] listRatingRewardConfig;

		[Space]
		[Header("Other")]
		public GameObject notyBadge;
	    [Header("UI")]
	    public Text UIInviteFriends;

	    public Text UITitleWeeklyReward;
	    public Text UIDesWeeklyReward_I;
	    public Text UIDesWeeklyReward_II;
	    public Text UIDesWeeklyReward_III;
		/// <summary>
		/// Moved under `dialog` while open so it travels with the panel, and moved back under this
		/// object on close, both times at sibling index 1.
		/// </summary>
		public Transform HideButton;

	    #endregion

	    #region Swipr
	    /// <summary>
	    /// Set by EnableOpen/DisableOpen; OpenDialog does nothing while false, and Awake leaves it
	    /// false until the basic tutorial is finished.
	    /// </summary>
	    private bool canOpenDialog;

		private Vector2 firstPressPos;
		private Vector2 secondPressPos;
		private Vector2 currentSwipe;
		private float distance;

		#endregion

		#region Unity Func

		/// <summary>
		/// Routes each tab's onOpenTab to the matching panel switch. Open is gated on the basic
		/// tutorial. A weekendTime of 0 means no weekly event has been scheduled yet, so one is
		/// started here.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			tabVisitor.onOpenTab = this.EnablePanelVisitor;
			tabFriend.onOpenTab = this.EnablePanelFriend;

			if (PlayerDataManager.Instance.Current.IsFinishBasicTutorial) {
				this.EnableOpen();
			}
			else {
				this.DisableOpen();
			}

			if (PlayerDataManager.Instance.Current.weekendTime == 0) {
				this.ResetWeeklyEventRating();
			}
		}

		private void Start() {
			HideButton.transform.SetParent(this.transform);
			Singleton<DialogVisitorAndFriendController>.Instance.state = State.Close;
		}

		public void UpdateText() {
			Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
			this.tabFriend.UpdateText(Singleton<GameText>.Instance.TEXT_TITLE_FRIENDS);
			this.tabVisitor.UpdateText(Singleton<GameText>.Instance.TEXT_TITLE_VISITORS);
			this.UIInviteFriends.text = Singleton<GameText>.Instance.TEXT_TITLE_INVITE_FRIENDS;
			this.UIInviteFriends.font = font;

			this.UITitleWeeklyReward.text = Singleton<GameText>.Instance.TEXT_TITLE_WEEKLY_REWARD;
			this.UITitleWeeklyReward.font = font;
			this.UIDesWeeklyReward_I.text = Singleton<GameText>.Instance.TEXT_DES_WEEKLY_REWARD_I;
			this.UIDesWeeklyReward_I.font = font;
			this.UIDesWeeklyReward_II.text = Singleton<GameText>.Instance.TEXT_DES_WEEKLY_REWARD_II;
			this.UIDesWeeklyReward_II.font = font;
			this.UIDesWeeklyReward_III.text = Singleton<GameText>.Instance.TEXT_DES_WEEKLY_REWARD_III;
			this.UIDesWeeklyReward_III.font = font;
		}

		/// <summary>
		/// Uses the first touch when any touch exists, and the left mouse button otherwise. Press
		/// and release positions form a vector, and drags shorter than 120 px are ignored. After
		/// normalizing, x &lt; 0 with |y| &lt; 0.5 accepts directions within about 30° of straight
		/// left. For example, from (400,300) to (200,330) the delta is (-200,30), about 202 px
		/// long, with normalized y ≈ 0.15, so an open dialog closes.
		/// </summary>
		public void UpdateSwipe() {
			if (Input.touches.Length > 0) {
				Touch t = Input.GetTouch(0);
				if (t.phase == TouchPhase.Began) {
					this.firstPressPos = new Vector2(t.position.x, t.position.y);
				}

				if (t.phase == TouchPhase.Ended) {
					this.secondPressPos = new Vector2(t.position.x, t.position.y);
					this.currentSwipe = new Vector3(this.secondPressPos.x - this.firstPressPos.x, this.secondPressPos.y - this.firstPressPos.y);
					this.distance = this.currentSwipe.magnitude;
					if (this.distance < 120f) {
						return;
					}

					this.currentSwipe.Normalize();
					if (this.currentSwipe.x < 0f && (this.currentSwipe.y > -0.5f && this.currentSwipe.y < 0.5f)) {
						Debug.Log("left swipe");
						if (this.state == State.Open) {
							this.CloseDialog();
						}
					}
				}
			}
			else {
				if (Input.GetMouseButtonDown(0)) {
					this.firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				}

				if (Input.GetMouseButtonUp(0)) {
					this.secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					this.currentSwipe = new Vector2(this.secondPressPos.x - this.firstPressPos.x, this.secondPressPos.y - this.firstPressPos.y);
					this.distance = this.currentSwipe.magnitude;
					if (this.distance < 120f) {
						return;
					}

					this.currentSwipe.Normalize();
					if (this.currentSwipe.x < 0f && (this.currentSwipe.y > -0.5f && this.currentSwipe.y < 0.5f)) {
						Debug.Log("left swipe");
						if (this.state == State.Open) {
							this.CloseDialog();
						}
					}
				}
			}
		}

		/// <summary>
		/// Swipes are ignored while the info panel is shown, so gestures on it cannot close the
		/// dialog underneath.
		/// </summary>
		void Update() {
			if (!this.panelInfo.gameObject.activeSelf) {
				UpdateSwipe();
			}
		}

		#endregion

		#region Noti Func
		public void EnableNotyBadge() {
			this.notyBadge.SetActive(true);
		}

		/// <summary>
		/// Hiding the badge also zeroes FirebaseManager's new-visitor counter, so opening the
		/// dialog counts as having seen them.
		/// </summary>
		public void DisableNotyBadge() {
			this.notyBadge.SetActive(false);
			Singleton<FirebaseManager>.Instance.numberOfNewVisitor = 0;
		}
		#endregion

		#region UI Func

		/// <summary>
		/// Visitor and friend holders are mutually exclusive; each Enable call shows one and hides
		/// the other.
		/// </summary>
		public void EnablePanelVisitor() {
			this.tabVisitor.OnTouch();
			this.visitorHolder.SetActive(true);
			this.friendHolder.SetActive(false);
		}

		public void EnablePanelFriend() {
			this.tabFriend.OnTouch();
			this.visitorHolder.SetActive(false);
			this.friendHolder.SetActive(true);
		}

		public void DisablePanelVisitor() {
			this.visitorHolder.SetActive(false);
		}

		public void DisablePanelFriend() {
			this.friendHolder.SetActive(false);
		}

		public void DisableDialog() {
			this.dialog.gameObject.SetActive(false);
		}

		public void DisableAllPanel() {
			this.visitorHolder.SetActive(false);
			this.friendHolder.SetActive(false);
		}

		public void EnableBlackOverlay() {
			this.blackOverlay.gameObject.SetActive(true);
			this.blackOverlay.DOFade(0.5f, 0.2f);
		}

		/// <summary>
		/// The overlay is deactivated only after the 0.2 s fade to transparent finishes.
		/// </summary>
		public void DisableBlackOverlay() {
			this.blackOverlay.DOFade(0.0f, 0.2f)
			.OnComplete(() => {
				this.blackOverlay.gameObject.SetActive(false);
			});
		}

		public void EnableOpen() {
			this.canOpenDialog = true;
			this.buttonNavi.SetActive(true);
		}

		public void DisableOpen() {
			this.canOpenDialog = false;
			this.buttonNavi.SetActive(false);
		}

		/// <summary>
		/// Blocked while a tutorial is running, before the tutorial is finished, or when the dialog
		/// is not Close. Text and rewards are refreshed on each open. Scene dragging, raycasts and
		/// item panels are disabled for as long as the dialog is up.
		/// </summary>
		public void OpenDialog() {
			if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null && Singleton<TutorialManager>.Instance.IsTutorialRuning) {
				return;
			}

			if (!this.canOpenDialog) {
				return;
			}

			if (this.state == State.Close) {
				this.UpdateText();
				this.ratingRewardController.Setup();

				this.HideButton.transform.SetParent(this.dialog.transform);
				this.HideButton.SetSiblingIndex(1);
				this.dialog.DOAnchorPos(openPos, 0.25f).OnComplete(() => { state = State.Open; });
				this.EnablePanelVisitor();

				// Scale x of 1 here and -1 in CloseDialog mirrors the navigation button image to
				// point the other way.
				this.imageButtonNavi.transform.localScale = new Vector3(1f, 1f, 1f);
				this.EnableBlackOverlay();
				this.DisableNotyBadge();
				Singleton<DressingRoomBehaviour>.Instance.HidePanel(true, true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.SetActive(true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.dragable = false;
				MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem(true);
				this.dialog.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Acts only when Open, so a close request during the opening slide is ignored. Panels,
		/// drag, raycasts and HideButton's parent are restored in the tween callback, after the
		/// 0.25 s slide. The prevent-raycast blocker stays on while AppManager reports another
		/// active dialog.
		/// </summary>
		public void CloseDialog() {
			if (this.state == State.Open) {
				this.dialog.DOAnchorPos(closePos, 0.25f).OnComplete(() => {
						this.DisableAllPanel();
						state = State.Close;

						MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.dragable = true;
						MonoSingleton<SimulationInstanceBehaviour>.Instance.buttonsCanvasRaycaster.enabled = true;

						if (AppManager.mCurrentActiveDialog == null) {
							MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.SetActive(false);
						}

						this.dialog.gameObject.SetActive(false);
						this.HideButton.transform.SetParent(this.transform);
						this.HideButton.SetSiblingIndex(1);
					}
				);
				this.imageButtonNavi.transform.localScale = new Vector3(-1f, 1f, 1f);
				this.DisableBlackOverlay();
			}
		}

		/// <summary>
		/// Toggles between open and closed, with the same tutorial block as OpenDialog.
		/// </summary>
		public void OnTouchNavigateButton() {
			if (MonoSingleton<SimulationInstanceBehaviour>.Instance != null && Singleton<TutorialManager>.Instance.IsTutorialRuning) {
				return;
			}

			if (this.state == State.Open) {
				this.CloseDialog();
			}else{
				this.OpenDialog();
			}
		}


		public void OpenPanelInfo() {
			this.blackInfoOverlay.gameObject.SetActive(true);
			this.blackInfoOverlay.DOFade(0.7f, 0.2f);

			this.panelInfo.gameObject.SetActive(true);
			// Ease.OutBack overshoots slightly past scale 1 before settling; ClosePanelInfo uses
			// InBack to shrink to 0 and then deactivates.
			this.panelInfo.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
		}

		public void ClosePanelInfo() {
			this.blackInfoOverlay.DOFade(0f, 0.2f)
				.OnComplete(() => {
						this.blackInfoOverlay.gameObject.SetActive(false);
					});
			this.panelInfo.DOScale(0f, 0.3f).SetEase(Ease.InBack)
				.OnComplete(() => {
						this.panelInfo.gameObject.SetActive(false);
					});
		}

		/// <summary>
		/// Fades to 55% over 0.3 s and schedules HideLoadingOverlay by name one second later, so
		/// the overlay hides on a timer rather than on load completion.
		/// </summary>
		public void ShowLoadingOverlay() {
			this.imgLoading.gameObject.SetActive(true);
			this.imgLoading.DOFade(0.55f, 0.3f);
			this.Invoke("HideLoadingOverlay", 1f);
		}

		public void HideLoadingOverlay() {
			this.imgLoading.DOFade(0.0f, 0.3f)
				.OnComplete(() => {
						this.imgLoading.gameObject.SetActive(false);
					});
		}
		#endregion

		#region Gameplay
		public void AddFriendFromVisitor(VisitorReview visitor) {
			this.panelFriends.AddFriendFromId(visitor.getSocialId);
		}
		#endregion

		#region Weekly Event

		/// <summary>
		/// Zero means unscheduled and never counts as ended; otherwise the event has ended once the
		/// current time exceeds the stored end.
		/// </summary>
		public bool IsEndOfWeeklyEvent() {
			if ((PlayerDataManager.Instance.Current.weekendTime != 0) && (GameUtils.getCurrentTimeSecondLocalTime() > PlayerDataManager.Instance.Current.weekendTime)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs only when forced, when the event has ended, or when none is scheduled. The new end
		/// is the midnight that starts the next Sunday strictly after today. On Sunday it first
		/// steps to Monday, so it lands a week ahead. For example, Wednesday 18:00 gives 78 h
		/// (280800 s) until Sunday 00:00. This seconds offset is added to GameUtils' current time,
		/// the weekly counters and rating are zeroed and saved, and the reviews are cleared.
		/// </summary>
		public void ResetWeeklyEventRating(bool forceReset = false) {
			if (!forceReset && !IsEndOfWeeklyEvent() && PlayerDataManager.Instance.Current.weekendTime != 0) {
				return;
			}

			System.DateTime date = System.DateTime.Now;
			if (date.DayOfWeek == System.DayOfWeek.Sunday) {
				date = date.AddDays(1f);
			}

			while (date.DayOfWeek != System.DayOfWeek.Sunday) {
				date = date.AddDays(1f);
			}

			int endTimeSecond = (int)(date.Date - System.DateTime.Now).TotalSeconds;
			PlayerDataManager.Instance.Current.weekendTime = GameUtils.getCurrentTimeSecondLocalTime() + endTimeSecond;
			PlayerDataManager.Instance.Current.newLandInWeek = string.Empty;
			PlayerDataManager.Instance.Current.puzzleSolvedInWeek = 0;
			PlayerDataManager.Instance.Current.newDogInWeek = 0;
			PlayerDataManager.Instance.Current.levelReachInWeek = 0;
			this.ResetListRatingReward();
			PlayerDataManager.Instance.Current.totalRating = 0;
			PlayerDataManager.Instance.Save();

			this.ratingRewardController.Setup();
			Singleton<FirebaseManager>.Instance.ClearAllReview();
			this.panelVisitors.ClearAllReview();
		}

		public void OpenRatingRewardDialog() {
			var dialog = Instantiate(this.dialogRatingReward);
			this.CloseDialog();
		}

		/// <summary>
		/// Random.Range with int bounds excludes the upper bound, so any index of the config array
		/// can be picked; the array needs at least one entry. The player's current list is replaced
		/// by a copy of that config's rewards.
		/// </summary>
		public void ResetListRatingReward() {
			RatingRewardConfig config = this.listRatingRewardConfig[Random.Range(0, this.listRatingRewardConfig.Length)];
			PlayerDataManager.Instance.Current.currentListRatingReward.Clear();
			for (int i = 0; i < config.listRatingReward.Length; i++) {
				PlayerDataManager.Instance.Current.currentListRatingReward.Add(config.listRatingReward[i]);
			}
		}
		#endregion
}
