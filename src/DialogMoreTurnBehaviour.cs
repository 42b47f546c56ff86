/*
 * Out-of-moves dialog for the match-3 board. It offers more turns for MORE_TURN_DIAMOND diamonds
 * or for a rewarded video, and shows whatever rewards or goals the load methods are given.
 * RewardHolder's children are the gift chests (0), the feed count (1) and the collect goals (2).
 * Enabling sets IsYappyTime; a paid or watched success clears it, closes the dialog and calls
 * purchaseMoreTurnSuccess on the board. IsWaitingForAds blocks the close, buy and video handlers
 * while an ad is pending, and closing without buying resets the life refresh time and shows the
 * end-game reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogMoreTurnBehaviour : Dialog
{
    public Transform RewardHolder;

    public Text txtPrice;
    public Button btnAds;

    bool IsWaitingForAds = false;

    public Text UIDescription;

    private const int MORE_TURN_DIAMOND = 5;
    public Text DiamondPrice;
    protected override void Init()
    {
        base.Init();
        txtPrice.text = MORE_TURN_DIAMOND.ToString();
        Text text;
        text = AppManager.SafeGetChildComponent<Text>(this.transform, 1, 0);
        text.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(text, Singleton<GameText>.Instance.TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE);
        CheckAds();
    }

    protected override void OnEnable()
    {
		MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime = true;
        // Another active dialog is hidden so only this one stays on screen.
        if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != this)
        {
            AppManager.mCurrentActiveDialog.Hide();
        }
        
        // Cleared on each enable so a wait left from an earlier showing cannot block the buttons.
        IsWaitingForAds = false;
        base.OnEnable();
        CheckAds();

        // The label is greyed to half brightness when no ad is ready. It reflects readiness at
        // enable time only, while CheckAds keeps updating interactable.
        if (btnAds.interactable)
            btnAds.transform.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1);
        else
            btnAds.transform.GetChild(0).GetComponent<Text>().color = new Color(0.5f, 0.5f, 0.5f, 1);

        txtPrice.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        UIDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        DiamondPrice.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    private void CheckAds()
    {
        // check ads
        bool isReady = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreTurn);
        btnAds.interactable = isReady;

        this.CancelInvoke("CheckAds");
        if (isReady == false)
            this.Invoke("CheckAds", 1);
    }

    /// <summary>
    /// Shows the feed count view (child 1), hides the chest view, and writes numofreward into the
    /// TextMesh under it.
    /// </summary>
    public void loadMoreTurnFeedReward(int numofreward)
    {
        RewardHolder.GetChild(0).gameObject.SetActive(false);
        Transform child = RewardHolder.GetChild(1);
        child.gameObject.SetActive(true);
        TextMesh value = RewardHolder.GetChild(1).GetChild(1).GetComponent<TextMesh>();
        value.text = numofreward.ToString();
    }

    public void loadMoreTurnGiftReward(System.Collections.Generic.List<int> giftlist)
    {
        RewardHolder.GetChild(1).gameObject.SetActive(false);
        Transform child = RewardHolder.GetChild(0);
        child.gameObject.SetActive(true);

        // Chest slot i gets gift i and slots beyond the list are hidden, so 2 gifts in 3 slots
        // hide slot 2. A list longer than the slot count makes GetChild throw.
        for (int i = 0; i < giftlist.Count; i++)
        {
            loadMoreTurnGiftType(child.GetChild(i), giftlist[i]);
        }

        for (int i = giftlist.Count; i < child.childCount; i++)
        {
            child.GetChild(i).gameObject.SetActive(false);
        }
    }

	public void loadMoreTurnCollectReward(System.Collections.Generic.List<CollectPiece> collects, BoardBakingBehaviour board)
	{
		RewardHolder.GetChild(0).gameObject.SetActive(false);
		RewardHolder.GetChild(1).gameObject.SetActive(false);
		Transform child = RewardHolder.GetChild(2);
		child.gameObject.SetActive(true);
		// With a single goal, slot 0 is moved onto slot 1's position.
		if (collects.Count == 1) {
			child.GetChild (0).transform.position = child.GetChild (1).transform.position; 
		}
		int num = 0;
		for (int i = 0; i < collects.Count; i++)
		{
			child.GetChild (i).GetComponent<Image> ().sprite = board.GetCollectSprite (collects [i].CollectID);
			child.GetChild (i).GetChild (0).GetComponent<Text> ().text = collects[i].CollectNum.ToString();
			num += collects[i].CollectNum;
		}

		for (int i = collects.Count; i < child.childCount; i++)
		{
			child.GetChild(i).gameObject.SetActive(false);
		}

		// The total still needed picks the message: goals of 3 and 4 sum to 7, over 5, and show
		// the failed-collect text, while 2 and 2 sum to 4 and show the almost-won text.
		if (num>5){
			UIDescription.text = Singleton<GameText>.Instance.TEXT_MESSAGE_FAILED_COLLECT_PIECES;
		}else{
			UIDescription.text = Singleton<GameText>.Instance.TEXT_MESSAGE_ALMOST_WON;
		}
	}

    public void loadMoreTurnGiftType(Transform holder, int type)
    {
        holder.gameObject.SetActive(true);
        // Old chests are removed first. Destroy is deferred to the end of the frame, but this loop
        // runs before the new chest is parented, so the new one is not removed.
        for (int j = 0; j < holder.childCount; j++)
        {
            Destroy(holder.GetChild(j).gameObject);
        }

        string boxStr = string.Empty;
        // Types 1, 2 and 3 pick the common, rare and legendary chest prefab.
        if (type == 1)
        {
            boxStr = "common";
        }
        else if (type == 2)
        {
            boxStr = "rare";
        }
        else if (type == 3)
        {
            boxStr = "legendary";
        }

        // instantiate chest
        GameObject obj = Instantiate(Resources.Load("prefabs/simulation/openbox/" + boxStr)) as GameObject;
        obj.transform.SetParent(holder);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        SpineAnimationBehaviour spineAnim = obj.GetComponent<SpineAnimationBehaviour>();
        // The chest's spine animation is initialised and moved to the overlay sorting layer with
        // order 2.
        spineAnim.Init();
        spineAnim.changeSortingLayer("overlay", 2);
    }

    public void DoClose()
    {
        if (IsWaitingForAds) return;

        GameUtils.SetTimeRefreshLife();
        Singleton<SoundController>.Instance.playButtonSound();
        this.hideWithAction(delegate () {
            this.destroy();
			MonoSingleton<GameInstanceBehaviour>.Instance.endGameReward.Show (false);
        });
    }

    public void OnTouchPlayButton()
    {
        if (IsWaitingForAds) return;

        Singleton<SoundController>.Instance.playButtonSound();
        if (PlayerDataManager.Instance.Current.diamond >= 5)
        {
            this.OnPurchaseSuccess(MORE_TURN_DIAMOND);
        }
        else {
            this.OnPurchaseFail();
        }

    }

    private void OnPurchaseSuccess(int diamondCost)
    {
		MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime = false;
        Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost, "MORE_TURNS", "NONE", "MORE_TURNS", "NONE");
        PlayerDataManager.Instance.Current.diamond -= diamondCost;

        // update in scene
        MonoSingleton<GameInstanceBehaviour>.Instance.updateDiamond(true);

        // The board is told of the success only after the hide finishes and the dialog is
        // destroyed.
        this.hideWithAction(() => {
            this.destroy();
            BoardBehaviours.Instance.purchaseMoreTurnSuccess();
        });
    }

    private void OnPurchaseFail()
    {
        this.hideWithAction(delegate () {
            
            // Disabled rather than destroyed so every branch of the yes/no can re-enable and show
            // it again.
            this.disable();


            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                () => {
                    MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Match3Diamonds,()=>{
                        this.enable();
                        Show();},null);
						// The source tag marks the shop visit as coming from more turns.
						IAPController.source = "MORE_TURNS";
                }, () => {
                    this.enable();
                    Show();
                }, () => {
                    this.enable();
                    Show();
                });
        });
    }

    public void OnTouchVideoAdsButton()
    {
        if (IsWaitingForAds) return;

        Singleton<SoundController>.Instance.playButtonSound();
        // Pre-show sets the waiting flag and cancel clears it. Reward also clears it, ends the
        // yappy time, logs the event and grants the turns through the board.
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds( AdsId.moreTurn,
            () => { // reward
				MonoSingleton<GameInstanceBehaviour>.Instance.IsYappyTime = false;
                Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("MORE_TURN");
                IsWaitingForAds = false;
                this.hideWithAction (() => {
                    this.destroy();
                    BoardBehaviours.Instance.purchaseMoreTurnSuccess();
                });
				
            }, () => { // on cancel
                IsWaitingForAds = false;
            }, () => { // pre show
                IsWaitingForAds = true;
            });

    }
    
}
