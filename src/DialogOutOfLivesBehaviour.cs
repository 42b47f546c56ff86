/*
 * Runs the out-of-lives dialog: it shows the countdown to the next life and offers two ways to
 * refill, a full refill bought with diamonds or one life earned from a rewarded video. While
 * enabled, it polls the refill timer every half second and polls ad readiness once a second until
 * an ad is ready. Both refill paths change and save the player data first. They then start
 * RefillProgress, which lights the hearts one by one and finally hides the dialog and re-enables
 * the play dialog. Closing the dialog can ask, only once, whether to allow push notifications, and
 * remembers in PlayerPrefs that it asked.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogOutOfLivesBehaviour : Dialog
{
    /// <summary>
    /// Diamond price of a full refill, checked in OnClickRefillButton and deducted in
    /// OnRefillSuccess.
    /// </summary>
    private const int DIAMOND_COST = 20;

    [Space]
    [Header("Lifes")]
    [SerializeField]
    private Sprite redHeart;

    [SerializeField]
    private Sprite grayHeart;

    [SerializeField]
    private Image[] imgLives;

    [SerializeField]
    private Text txtTime;

    [Header("Free life")]
    [SerializeField]
    private Button btnWatchVideo;

    protected override void Init()
    {
        base.Init();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Cancelling first keeps a re-enable from stacking a second repeating timer on top of a
        // still-running one.
        base.CancelInvoke("UpdateTimerText");
        base.InvokeRepeating("UpdateTimerText", 0f, 0.5f);
        // Every heart starts gray on each showing, so the refill animation always begins from
        // empty whatever the current life count is.
        for (int i = 0; i < this.imgLives.Length; i++)
        {
            this.imgLives[i].sprite = this.grayHeart;
        }

        CheckAds();
    }

    /// <summary>
    /// Sets the video button to match ad readiness and re-schedules itself one second later while
    /// no ad is ready. The CancelInvoke keeps at most one pending check.
    /// </summary>
    private void CheckAds()
    {
        bool isReady = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreLives);
        btnWatchVideo.interactable = isReady;
        CancelInvoke("CheckAds");
        if (!isReady)
        {
            Invoke("CheckAds", 1f);
        }
    }

    public void UpdateTimerText()
    {
        // The repeat stops itself once no refill time remains or life is already at 5, the same
        // cap a diamond refill sets.
        if (GameUtils.GetTimeRefillNextLife() > 0 && PlayerDataManager.Instance.Current.life < 5)
        {
            string mm = string.Empty;
            string ss = string.Empty;
            GameUtils.formatTimeMMSS(ref mm, ref ss, GameUtils.GetTimeRefillNextLife());
            this.txtTime.text = string.Format("{0}:{1}", mm, ss);
            // With one second or less left, the dialog closes and hands back to the play dialog
            // rather than waiting for the count to reach zero.
            if (GameUtils.GetTimeRefillNextLife() <= 1)
            {
                this.hideWithAction(delegate
                {
                    this.disable();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                });
            }
        }
        else
        {
            base.CancelInvoke("UpdateTimerText");
        }
    }

    public void OnClickRefillButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // Exactly 20 diamonds is enough, because the check is >=.
        if (PlayerDataManager.Instance.Current.diamond >= DIAMOND_COST)
        {
            this.OnRefillSuccess();
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(DIAMOND_COST, "REFILL_LIVES", "NONE", "REFILL_LIVES", "NONE");
        }
        else
        {
            this.OnNotEnoughDiamond();
        }
    }

    private void OnRefillSuccess()
    {
        // Diamonds, lives and the save are all applied before the animation starts, so closing
        // mid-animation does not undo the purchase.
        PlayerDataManager.Instance.Current.diamond -= DIAMOND_COST;
        PlayerDataManager.Instance.Current.life = 5;
        PlayerDataManager.Instance.Save();
        Singleton<SoundController>.Instance.playSound(82);
        StartCoroutine(RefillProgress(() => {
            this.hideWithAction(delegate
            {
                this.disable();
                MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
            });

        }));
    }

    /// <summary>
    /// Hides this dialog and offers the diamond shop instead. Every callback given to ShowYesNo
    /// ends by re-enabling the play dialog; the yes path does this only after the shop closes.
    /// </summary>
    private void OnNotEnoughDiamond()
    {
        this.hideWithAction(delegate
        {
            this.disable();
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate
            {
                // Tags the following shop purchase with the reason it was opened.
                IAPController.source = "REFILL_LIVES";
                MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                }, null);
            }, delegate
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
            }, delegate
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
            }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
        });
    }

    /// <summary>
    /// Waits 0.1 s before lighting each heart from index 0 up to life-1, then waits once more
    /// before calling back. With life 5, the hearts light over 0.5 s and the callback runs at about
    /// 0.6 s. The life value is read as it goes, so it must be updated before this starts.
    /// </summary>
    private IEnumerator RefillProgress(Action callback)
    {
        var wait = new WaitForSeconds(0.1f);
        for (var i = 0; i < PlayerDataManager.Instance.Current.life; i++)
        {
            yield return wait;
            imgLives[i].sprite = redHeart;
        }

        yield return wait;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The notification prompt appears only when push is off and ASK_NOTIFI is still 0. The flag is
    /// set right after the prompt is shown, so it is never repeated whatever the answer. Both
    /// answers, and the no-prompt branch, restore the UI with showUI(true).
    /// </summary>
    public override void OnTouchCloseButton()
    {
        this.hideWithAction(delegate
        {
            disable();
            if (GameSetting.Instance.AllowPush == false && PlayerPrefs.GetInt("ASK_NOTIFI", 0) == 0)
            {
                PlatformDialog.SetButtonLabel(Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NO);
                PlatformDialog.Show(Singleton<GameText>.Instance.TEXT_PUSH_NOTIFICATION, Singleton<GameText>.Instance.TEXT_DES_NOTIFICATION_REFILL_LIVES, PlatformDialog.Type.OKCancel, ()=> {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.SetupLocalNotification(true);
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, () => {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.SetupLocalNotification(false);
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                });
                PlayerPrefs.SetInt("ASK_NOTIFI", 1);
                PlayerPrefs.Save();
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }
        });
    }

    /// <summary>
    /// On reward, adds exactly one life, saves, then plays the heart animation before closing. On
    /// failure, only an alert is shown and the dialog stays open.
    /// </summary>
    public void OnTouchFreeLifeButton()
    {
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds(AdsId.moreLives,
        () =>
        {
            Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("REFILL_LIFE");
            PlayerDataManager.Instance.Current.life += 1;
            PlayerDataManager.Instance.Save();
            StartCoroutine(RefillProgress(() =>
            {
                this.hideWithAction(delegate
                {
                    this.disable();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
                });
            }));
        },
        () =>
        {
            AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_VIDEO_ADS_LOAD_FAILED, Singleton<GameText>.Instance.TEXT_SORRY_MESSAGE);            
        },
        null);
    }

    public void OnTouchAskFriend()
    {
    }
}
