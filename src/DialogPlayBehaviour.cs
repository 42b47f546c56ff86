/*
 * Drives the dialog shown before a level: it shows the player's current chest and lives, and
 * either starts a match-three level or offers ways to get more lives. OnEnable refreshes localized
 * text, asks the social provider to check request messages, then calls ResetState. ResetState
 * redraws the hearts and chest, starts a half-second repeating timer for either the unlimited-life
 * countdown or the next-life refill, and sizes the board. The same component runs in a Simulation
 * or a Game scene, chosen by the serialized currentScene, and many callbacks go to that scene's
 * singleton. Spending a life, refilling with diamonds and rewarded video all write
 * PlayerDataManager.Instance.Current and then animate the hearts.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class DialogPlayBehaviour : Dialog {
    /// <summary>
    /// Picks which scene's singleton gets callbacks; only Simulation instantiates a chest prefab
    /// here and destroys it again on disable.
    /// </summary>
    enum CurrentScene {
        Simulation = 0,
        Game = 1
    }
    /// <summary>
    /// Diamonds spent by OnClickRefillButton to set life straight to 5.
    /// </summary>
    const int DIAMOND_COST = 20;
    [Space]
    [SerializeField]
    CurrentScene currentScene;

    [SerializeField]
    ChestUIBehaviour chestUI;
    /// <summary>
    /// Parent of the chest prefab that SetupChest instantiates in the Simulation scene; OnDisable
    /// destroys its children there.
    /// </summary>
    public Transform chestHolder;

    [Space]
    [Header("Main UI")]
    [SerializeField]
    RectTransform board;

    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Text txtStarRequires;
    public Text txtPlay;
    public Button btnPlay;
    public Button btnClose;
    public Button btnAskFriend;

    /// <summary>
    /// Board sizes tweened by SetUpBoardSize: normalSize while play is possible, extentSize when
    /// out of lives so the out-of-lives panel fits.
    /// </summary>
    [Space]
    [SerializeField]
    Vector2 normalSize;
    [SerializeField]
    Vector2 extentSize;
    /// <summary>
    /// Localized chest names, built on first use by UpdateText or SetupChest and indexed by
    /// chestType minus one.
    /// </summary>
    string[] chestName;

    [Space]
    [Header("Lifes")]
    [SerializeField]
    GameObject lifeHolder;
    /// <summary>
    /// Heart images; slot i shows the full sprite when i is below the life count, so 3 lives fill
    /// slots 0 to 2 and leave the rest as empty slots.
    /// </summary>
    [SerializeField]
    Image[] lifes;
    [SerializeField]
    Sprite lifeSprite;
    [SerializeField]
    Sprite lifeSlotSprite;
    [SerializeField]
    Transform nextLife;
    [SerializeField]
    Text txtTime;

    [SerializeField]
    Text OutOfLive;
    [SerializeField]
    Text NextLive;
    [SerializeField]
    Text TimeLeft;

    [Space]
    [Header("Chest Prefab")]
    [SerializeField]
    GameObject[] chestPrefabs;

    [Header("Unlimited Life")]
    [SerializeField]
    GameObject unlimitedHolder;
    [SerializeField]
    Text txtUnlimitedHeart;
    [SerializeField]
    Text txtUnlimitedTimer;

    [Space]
    [Header("Out of lives")]
    [SerializeField]
    Transform outOfLivesPanel;
    [SerializeField]
    Button btnWatchVideo;

    [SerializeField]
    Text txtNumberOfRequest;

    /// <summary>
    /// True when a life remains or unlimited hearts are active; IsOutOfLives below is its exact
    /// negation.
    /// </summary>
    public bool CanPlay {
        get {
            return (PlayerDataManager.Instance.Current.life > 0 || GameUtils.IsUnlimitedHeart());
        }
    }

    public bool IsOutOfLives {
        get {
            return PlayerDataManager.Instance.Current.life <= 0 && !GameUtils.IsUnlimitedHeart();
        }
    }

    bool inited = false;

    protected override void Init ()
    {
        base.Init ();
    }

    public override void enable ()
    {
        base.enable ();
        gameObject.SetActive(true);
    }

    protected override void Awake ()
    {
        base.Awake ();
    }

    /// <summary>
    /// Applies localized strings and the PoesenOne font to the life and timer labels. TimeLeft,
    /// NextLive and OutOfLive are skipped when unassigned; the other labels are used without a
    /// check.
    /// </summary>
    public void UpdateText() {
        Font normalFont = Singleton<FontManager>.Instance.GetFont (FontType.PoesenOne);
        // SetupChest builds the same array, so whichever runs first creates it and the other keeps
        // it.
        if (chestName == null) {
            chestName = new string[] {
                Singleton<GameText>.Instance.TEXT_NAME_WOODEN_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_SILVER_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_GOLDEN_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_PIRATE_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_ROYAL_CHEST
            };
        }
        txtUnlimitedHeart.text = Singleton<GameText>.Instance.TEXT_DES_UNLIMITED_HEART;
        txtUnlimitedHeart.font = normalFont;

        if (TimeLeft) {
            TimeLeft.text = Singleton<GameText>.Instance.TEXT_DES_TIME_LEFT;
            TimeLeft.font = normalFont;
        }

        if (NextLive) {
            NextLive.text = Singleton<GameText>.Instance.TEXT_DES_NEXT_LIVE;
            NextLive.font = normalFont;
        }
        
        if (OutOfLive) {
            OutOfLive.text = Singleton<GameText>.Instance.TEXT_DES_OUT_OF_LIVE;
            OutOfLive.font = normalFont;
        }
        txtUnlimitedTimer.font = normalFont;

        txtTime.font = normalFont;

        txtNumberOfRequest.font = normalFont;

        txtPlay.font = normalFont;
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();
        UpdateText ();
        // Runs before ResetState, whose CheckRequest reads this provider's MessagesData count for
        // the request badge.
        ClassSingleton<FBSocialProvider>.Instance.CheckRequestMessage ();
        ResetState ();
    }

    /// <summary>
    /// Redraws hearts and chest, then shows either the unlimited-heart holder or the life holder
    /// with its matching timer.
    /// </summary>
    public void ResetState() {
        SetUpLife ();
        SetupChest ();
        if (GameUtils.IsUnlimitedHeart ()) {
            lifeHolder.SetActive (false);
            unlimitedHolder.SetActive (true);
            // Cancelling before InvokeRepeating keeps one repeating timer when the dialog is
            // enabled again instead of stacking a second.
            CancelInvoke ("UpdateUnlimitedTimer");
            InvokeRepeating ("UpdateUnlimitedTimer", 0.0f, 0.5f);
        } else {
            lifeHolder.SetActive (true);
            unlimitedHolder.SetActive (false);
            CancelInvoke ("UpdateTimerText");
            InvokeRepeating ("UpdateTimerText", 0.0f, 0.5f);
        }
        // No tween here, so the board snaps to its size as the dialog appears.
        SetUpBoardSize (false);

        CheckRequest ();
    }

    protected override void OnDisable() {
        base.OnDisable ();
        // Only Simulation instantiates a chest, so only there are the holder's children removed;
        // the next enable adds a fresh one. Destroy is deferred to the end of the frame, so
        // childCount stays stable while the loop walks the indices.
        if (currentScene == CurrentScene.Simulation) {
            for (int i = 0; i < chestHolder.childCount; i++) {
                Destroy (chestHolder.GetChild (i).gameObject);
            }
        }
    }

    /// <summary>
    /// Below 5 lives the next-life countdown is shown; at 5 or more it is hidden and its repeating
    /// timer is cancelled.
    /// </summary>
    public void SetUpLife() {
        int life = PlayerDataManager.Instance.Current.life;
        for (int i = 0; i < lifes.Length; i++) {
            if (i < life) {
                lifes [i].sprite = lifeSprite;
            } else {
                lifes [i].sprite = lifeSlotSprite;
            }
        }

        if (life < 5) {
            nextLife.gameObject.SetActive (true);
        } else {
            CancelInvoke ("UpdateTimerText");
            nextLife.gameObject.SetActive (false);
        }
    }

    public void MoreGame() {
        Application.OpenURL ("market://search?q=pub:Obvofen+Lab");
    }

    /// <summary>
    /// Runs every half second. A negative refill time leaves the previous text; otherwise
    /// formatTimeMMSS splits the time into two strings that are joined with a colon.
    /// </summary>
    public void UpdateTimerText() {
        if (GameUtils.GetTimeRefillNextLife () >= 0) {
            string s = string.Empty;
            string ms = string.Empty;

            GameUtils.formatTimeMMSS (ref s, ref ms, GameUtils.GetTimeRefillNextLife ());

            txtTime.text = string.Format ("{0}:{1}", s, ms);
        }
    }

    /// <summary>
    /// If unlimited hearts expire while the dialog is open, this swaps to the life holder and
    /// replaces its own repeating call with UpdateTimerText, so the display changes without
    /// reopening.
    /// </summary>
    public void UpdateUnlimitedTimer() {
        if (GameUtils.IsUnlimitedHeart ()) {
            string s = string.Empty;
            string ms = string.Empty;

            GameUtils.formatTimeMMSS (ref s, ref ms, GameUtils.GetUnlimitedTime());

            txtUnlimitedTimer.text = string.Format ("{0}:{1}", s, ms);
        } else {
            lifeHolder.SetActive (true);
            unlimitedHolder.SetActive (false);
            CancelInvoke ("UpdateUnlimitedTimer");
            CancelInvoke ("UpdateTimerText");
            InvokeRepeating ("UpdateTimerText", 0.0f, 0.5f);
        }
    }

    /// <summary>
    /// Ensures a current chest exists, generating one when it is null or not inited, then shows its
    /// name and star requirement.
    /// </summary>
    public void SetupChest() {
        
        if (chestName == null) {
            chestName = new string[] {
                Singleton<GameText>.Instance.TEXT_NAME_WOODEN_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_SILVER_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_GOLDEN_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_PIRATE_CHEST,
                Singleton<GameText>.Instance.TEXT_NAME_ROYAL_CHEST
            };
        }

        if (PlayerDataManager.Instance.Current.currentChest == null || !PlayerDataManager.Instance.Current.currentChest.inited) {
            Singleton<LoadChestHelper>.Instance.GenerateNewChest ();
        }

        ChestInfo info = PlayerDataManager.Instance.Current.currentChest;

        // chestType is read as one-based: chestType 1 selects chestPrefabs[0] and chestName[0].
        int index = (int)info.chestType - 1;
        if (currentScene == CurrentScene.Simulation) {
            GameObject newChest = Instantiate (chestPrefabs [index]) as GameObject;
            newChest.transform.SetParent (chestHolder);
            newChest.transform.localPosition = Vector3.zero;
            newChest.transform.localScale = Vector3.one * 0.8f;
            chestUI = newChest.GetComponent<ChestUIBehaviour> ();
            // The new chest's ChestUIBehaviour replaces the serialized chestUI and gets the stored
            // progress.
            chestUI.Setup (info.progress);
        }

        txtTitle.text = chestName [index];
        txtTitle.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);

        // The first chest type always shows the full requirement. For the others, zero progress
        // also shows starToUnlock; otherwise the remainder is shown. With starToUnlock 10,
        // progress 7 leaves 3 and shows the last-stars text, and progress 9 or more gives the
        // one-star text.
        if (index == 0) {
            txtStarRequires.text = string.Format (Singleton<GameText>.Instance.TEXT_DES_REQUIRE_STARS, info.starToUnlock);
        } else {
            if (info.progress == 0) {
                txtStarRequires.text = string.Format (Singleton<GameText>.Instance.TEXT_DES_REQUIRE_STARS, info.starToUnlock);
            } else {
                int stars = info.starToUnlock - info.progress;
                if (stars <= 1) {
                    txtStarRequires.text = Singleton<GameText>.Instance.TEXT_DES_ONE_STAR_UNLOCK;
                } else {
                    txtStarRequires.text = string.Format (Singleton<GameText>.Instance.TEXT_DES_LAST_STARS_UNLOCK, stars);
                }
            }
        }
        txtStarRequires.font = Singleton<FontManager>.Instance.GetFont (FontType.PoesenOne);
    }

    /// <summary>
    /// Shows the play button or the out-of-lives panel and tweens the board with DOSizeDelta over
    /// 0.3 s, or 0 s when withAnim is false.
    /// </summary>
    public void SetUpBoardSize(bool withAnim = true) {
        float time = 0.3f;
        if(!withAnim) {
            time = 0.0f;
        }

        if (IsOutOfLives) {
            btnPlay.gameObject.SetActive (false);
            outOfLivesPanel.gameObject.SetActive (true);
            board.DOSizeDelta (extentSize, time);

            // Ad readiness is polled only on the out-of-lives path, where the watch-video button
            // is visible.
            CheckAds ();
        } else {
            btnPlay.gameObject.SetActive (true);
            outOfLivesPanel.gameObject.SetActive (false);
            board.DOSizeDelta (normalSize, time);
        }
    }

    /// <summary>
    /// Enables the watch-video button when the moreLives ad is ready; otherwise it checks again
    /// after one second. Cancelling first keeps at most one pending check.
    /// </summary>
    void CheckAds() {
        bool isReady = Singleton<AdsManager>.Instance.GetIsReady (AdsId.moreLives);
        btnWatchVideo.interactable = isReady;
		CancelInvoke ("CheckAds");
        if(!isReady) {
            Invoke ("CheckAds", 1.0f);
        }
    }

    /// <summary>
    /// Animates a heart being lost at slot index life, the first empty slot; with 3 lives that is
    /// lifes[3]. It is shown full, shrinks after 1 s, turns into an empty slot and bounces back to
    /// scale 1. At 5 or more lives it returns early.
    /// </summary>
    public void ShowLoseOneStar() {
        int life = PlayerDataManager.Instance.Current.life;
        if (life >= 5) {
            return;
        }
        Image heart = lifes [life];
        heart.sprite = lifeSprite;
        heart.transform.DOScale (0.3f, 0.2f).SetDelay (1.0f).SetEase(Ease.InBack).OnComplete (() => {
            heart.sprite = lifeSlotSprite;
            heart.transform.DOScale (1.1f, 0.3f).SetEase(Ease.OutBack).OnComplete(() => {
                heart.transform.DOScale(1.0f, 0.2f);
            });
        });
    }

    bool hasRequest = false;

    /// <summary>
    /// Counts request messages only when logged in to Facebook and MessagesData is set. A count of
    /// zero hides the badge's parent; any positive count shows the badge and sets hasRequest, which
    /// OnTouchAskFriend uses to pick a dialog.
    /// </summary>
    public void CheckRequest() {
        hasRequest = false;
        int numberOfRequest = 0;
        if (MonoSingleton<SocialController>.Instance.isUserLoggedInFacebook() && ClassSingleton<FBSocialProvider>.Instance.MessagesData != null) {
            numberOfRequest = ClassSingleton<FBSocialProvider>.Instance.MessagesData.Count;
        }
        if (numberOfRequest <= 0) {
            txtNumberOfRequest.transform.parent.gameObject.SetActive (false);
        } else {
            hasRequest = true;
            txtNumberOfRequest.transform.parent.gameObject.SetActive (true);
            txtNumberOfRequest.text = numberOfRequest.ToString ();
        }
    }

    /// <summary>
    /// Returns before any change when GameUtils.CanPlayMatchThree refuses. Otherwise the level is
    /// chosen and started inside the hide callback, after the dialog closes.
    /// </summary>
    public void OnClickPlayButton() {
        Singleton<SoundController>.Instance.playButtonSound ();
        if (!GameUtils.CanPlayMatchThree()) {
            return;
        }

        if (currentScene == CurrentScene.Game) {
            MonoSingleton<GameInstanceBehaviour>.Instance.endGameReward.Hide (true);
        } 

        hideWithAction(() => {
			disable();
            // Tutorial phases replace the random map with a fixed tutorial pack and advance the
            // phase; phase two also registers the UsePowerup tutorial listener.
            string pack = GameModel.Instance.RandomMap();
			if(Singleton<TutorialManager>.Instance.phase == TutorialPhase.SimulationPhase1) {
				pack = GameModel.Instance.FindPackWithID("Tutorial1");
				Singleton<TutorialManager>.Instance.phase = TutorialPhase.Match3Phase1;
			} else if(Singleton<TutorialManager>.Instance.phase == TutorialPhase.SimulationPhase2) {
				pack = GameModel.Instance.FindPackWithID("Tutorial2");
                Singleton<TutorialManager>.Instance.phase = TutorialPhase.Match3Phase2;

				// register listener
				Singleton<TutorialManager>.Instance.RegistTutorialListener(TutorialStep.UsePowerup);
			}

            // An empty pack stops here, before the mode is set, a life is spent or a scene is
            // loaded.
            if (pack.Equals(string.Empty)) {
                return;
            }

            GameModel.Instance.setUpMode(pack);
			Singleton<SoundController>.Instance.pauseBackgroundMusic();
			if (!GameUtils.IsUnlimitedHeart()) {
				// Without unlimited hearts one life is spent, clamped at zero, and the refill time
				// is reset.
				PlayerDataManager.Instance.Current.life = Mathf.Clamp(PlayerDataManager.Instance.Current.life - 1, 0, int.MaxValue);
				GameUtils.SetTimeRefreshLife ();
			}

            MonoSingleton<AppManager>.Instance.isJustVisitFriendHouse = false;

            Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(
                "State_Game",
                65
            );
		});

        // Disabled at once so further taps during the hide animation cannot queue another start.
        btnPlay.interactable = false;
    }

    public void OnClickRefillButton() {
        Singleton<SoundController>.Instance.playButtonSound ();

        // At least DIAMOND_COST diamonds are needed: with exactly 20 the refill succeeds and
        // leaves 0.
        if (PlayerDataManager.Instance.Current.diamond >= DIAMOND_COST) {
            OnRefillSuccess ();
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent (DIAMOND_COST, "REFILL_LIVES", "NONE", "REFILL_LIVES", "NONE");
        } else {
            OnNotEnoughDiamond ();
        }
    }

    /// <summary>
    /// Deducts diamonds, sets life to 5 and saves before any animation. The countdown stops because
    /// lives are full. After the heart animation the board is resized and the current scene's
    /// diamond display is refreshed.
    /// </summary>
    private void OnRefillSuccess() {
        PlayerDataManager.Instance.Current.diamond -= DIAMOND_COST;
        PlayerDataManager.Instance.Current.life = 5;
        PlayerDataManager.Instance.Save ();
        Singleton<SoundController>.Instance.playSound (82, false);
        CancelInvoke ("UpdateTimerText");
        nextLife.gameObject.SetActive (false);
        StartCoroutine (RefillProgress (() => {
            SetUpBoardSize (true);
            if (currentScene == CurrentScene.Simulation) {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
            } else {
                MonoSingleton<GameInstanceBehaviour>.Instance.updateDiamond(true);
            }
        }));

        Singleton<AnalyticManager>.Instance.SetMoreLivesEvents ("DIAMOND", DIAMOND_COST);
    }

    /// <summary>
    /// Closes this dialog and asks whether to open the diamond shop. Declining, dismissing, or
    /// closing the opened shop each re-enable the scene's play dialog, so the player comes back
    /// here.
    /// </summary>
    private void OnNotEnoughDiamond() {
        hideWithAction (() => {
			disable();
            if (currentScene == CurrentScene.Simulation) {
                AppManager.ShowYesNo (
                    Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                    Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                    () => {
                        IAPController.source = "REFILL_LIVES";
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, () => {
                            MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                        }, null);
                    },
                    () => {
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                    },
                    () => {
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                    }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
            } else {
                AppManager.ShowYesNo (
                    Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                    Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                    () => {
                        IAPController.source = "REFILL_LIVES";
                        MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, () => {
                            MonoSingleton<GameInstanceBehaviour>.Instance.dialogPlay.enable();
                        }, null);
                    },
                    () => {
                        MonoSingleton<GameInstanceBehaviour>.Instance.dialogPlay.enable();
                    },
                    () => {
                        MonoSingleton<GameInstanceBehaviour>.Instance.dialogPlay.enable();
                    }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
            }
		});

    }

    /// <summary>
    /// Pops the first life hearts one after another at 0.1 s intervals, waits once more, then runs
    /// the callback. With 5 lives the callback fires after about 0.6 s while the last heart is
    /// still tweening.
    /// </summary>
    IEnumerator RefillProgress(Action callback) {
        WaitForSeconds wait = new WaitForSeconds (0.1f);
        for (int i = 0; i < PlayerDataManager.Instance.Current.life; i++) {
            yield return wait;
            DoHeartAnim(lifes [i]);
        }

        yield return wait;

        if (callback != null) {
            callback.Invoke ();
        }
    }

    /// <summary>
    /// Shrinks the heart to zero, swaps to the full sprite while it is invisible, overshoots to 1.3
    /// and settles at 1.
    /// </summary>
    void DoHeartAnim(Image heart) {
        heart.transform.DOScale (0.0f, 0.2f).OnComplete (() => {
            heart.sprite = lifeSprite;
            heart.transform.DOScale (1.3f, 0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                heart.transform.DOScale(1.0f, 0.2f);
            });
        });
    }

    /// <summary>
    /// One life is granted only in the rewarded-video success callback and saved before the hearts
    /// animate and the board resizes; a load failure shows an alert instead.
    /// </summary>
    public void OnTouchFreeLifeButton() {
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds (AdsId.moreLives, () => {
			Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("REFILL_LIFE");
            PlayerDataManager.Instance.Current.life++;
            PlayerDataManager.Instance.Save ();
            StartCoroutine (RefillProgress (() => {
                SetUpBoardSize (true);
            }));
            Singleton<AnalyticManager>.Instance.SetMoreLivesEvents("VIDEO_ADS", 0);
        }, 
        () => { AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_VIDEO_ADS_LOAD_FAILED, Singleton<GameText>.Instance.TEXT_SORRY_MESSAGE, null, null, string.Empty, -9999, "overlay"); },
        null);
    }

    /// <summary>
    /// Logged-in players get the requests dialog when CheckRequest set hasRequest, otherwise the
    /// ask-friends dialog. Others are asked to log in: success opens ask-friends, failure shows an
    /// alert whose buttons re-enable this dialog, and either other choice reopens it through
    /// ReOpenDialog.
    /// </summary>
    public void OnTouchAskFriend() {
        Singleton<AnalyticManager>.Instance.SetMoreLivesEvents("ASK_FRIEND", 0);
        hideWithAction (() => {
            disable();
            if(MonoSingleton<SocialController>.Instance.isUserLoggedInFacebook()) {
                if(hasRequest) {
                    AppManager.ShowDialog("prefabs/simulation/DialogFBRequests");
                } else {
                    AppManager.ShowDialog("prefabs/simulation/DialogAskFriends");
                }
            } else {
                AppManager.ShowYesNo(
                    Singleton<GameText>.Instance.TEXT_FACEBOOK_LOGIN_REQUIRE,
                    Singleton<GameText>.Instance.TEXT_DES_FACEBOOK_GET_LIVES,
                    () => {
                        MonoSingleton<SocialController>.Instance.loginWithGetSocial(() => {
                            AppManager.ShowDialog<DialogAskFriendBehaviour>("prefabs/simulation/DialogAskFriends");
                        }, () => {
                            disable();
                            AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_TITLE, Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_MESSAGE, enable, enable, string.Empty, -9999, "overlay");
                        });
                    }, () => {
                        ReOpenDialog();
                    }, () => {
                        ReOpenDialog();
                    }, string.Empty, string.Empty, 0, "overlay"
                );
            }
        });
    }

    /// <summary>
    /// Re-enables the play dialog held by the current scene's singleton.
    /// </summary>
    void ReOpenDialog() {
        if (currentScene == CurrentScene.Game) {
            MonoSingleton<GameInstanceBehaviour>.Instance.dialogPlay.enable ();
        } else {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable ();
        }
    }

    /// <summary>
    /// In Game, closing hides the end-game reward first, then finishes the reward display or
    /// cancels the more-turn purchase, depending on the game state. In Simulation it shows the UI
    /// again.
    /// </summary>
    public override void OnTouchCloseButton() {
        if (currentScene == CurrentScene.Game) {
            MonoSingleton<GameInstanceBehaviour>.Instance.endGameReward.Hide (true);
        }

        hideWithAction (() => {
            disable ();
            // Asks about push notifications only once, only in Simulation while out of lives and
            // with push off; the ASK_NOTIFI flag in PlayerPrefs records that the question was
            // shown. Either answer sets up local notifications accordingly and shows the UI.
            if (currentScene == CurrentScene.Simulation && IsOutOfLives && !GameSetting.Instance.AllowPush && PlayerPrefs.GetInt("ASK_NOTIFI", 0) == 0) {
                PlatformDialog.SetButtonLabel(Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NO);
                PlatformDialog.Show(Singleton<GameText>.Instance.TEXT_PUSH_NOTIFICATION, Singleton<GameText>.Instance.TEXT_DES_NOTIFICATION_REFILL_LIVES, PlatformDialog.Type.OKCancel, () => {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.SetupLocalNotification(true);
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, () => {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.SetupLocalNotification(false);
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                });
                PlayerPrefs.SetInt("ASK_NOTIFI", 1);
                PlayerPrefs.Save();
            } else if(currentScene == CurrentScene.Simulation) {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI (true);
            } else if(MonoSingleton<GameInstanceBehaviour>.Instance.state == GameInstanceBehaviour.State.REWARD) {
                MonoSingleton<GameInstanceBehaviour>.Instance.boardInstance.IsFinishShowReward = true;
            } else if(MonoSingleton<GameInstanceBehaviour>.Instance.state == GameInstanceBehaviour.State.MORETURN) {
                MonoSingleton<GameInstanceBehaviour>.Instance.boardInstance.purchaseMoreTurnCancel();
            }
        });
    }
}
