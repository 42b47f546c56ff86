/*
 * Offers more food for the simulation in three ways: paying diamonds, watching a rewarded video,
 * or asking friends. Buying compares the diamond balance with the model's cost. On success it
 * deducts diamonds, adds PURCHASE_NUM_OF_FOOD fish, updates the food bowl and saves. On failure it
 * shows an alert that can open the diamond shop, and the shop's callback reopens this dialog. The
 * video button stays disabled until the ad is ready, polled once a second. Asking friends needs a
 * Facebook login, which is offered through a yes/no dialog when missing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ArabicSupport;

public class DialogMoreFoodBehaviour : Dialog
{
    private const int PURCHASE_NUM_OF_FOOD = 90;
	
	public Button btnWatchVideo;

	[Header("UI")]
	public Text FreeFood;
    public Text titletxt;
    public Text buytxt;
    public Text valueToBuy;
    public Text valueOnFood;
    public Text symbols;
	protected override void Init()
	{
		base.Init();
		CheckAds();
	}
	
	public override void enable()
	{
		base.enable();
		CheckAds();
	}
	
	/// <summary>
	/// CancelInvoke runs first so calls from Init and enable don't stack timers. It then retries
	/// every second until the video is ready, and once it is ready the polling stops.
	/// </summary>
	private void CheckAds()
	{
		// check ads
		bool isReady = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreFood);
		btnWatchVideo.interactable = isReady;
		
		this.CancelInvoke("CheckAds");
		if (isReady == false)
			this.Invoke("CheckAds", 1);
	}

    /// <summary>
    /// Labels and fonts are reapplied on each enable. The price turns red when the balance is below
    /// the cost, e.g. cost 10 with 7 diamonds shows red.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

		Font font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

		FreeFood.text = Singleton<GameText>.Instance.TEXT_DIALOG_FREE;
		FreeFood.font = font;
        titletxt.text = Singleton<GameText>.Instance.TEXT_PREFAB_MORE_FOOD_TITLE;
        titletxt.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        buytxt.text = Singleton<GameText>.Instance.TEXT_DIALOG_BUY;
        buytxt.font = font;

        int cost = GameModel.Instance.PURCHASE_MORE_FOOD_DIAMOND_COST;
        if (PlayerDataManager.Instance.Current.diamond < cost)
        {
            valueToBuy.color = Color.red;
        }
        else
        {
            valueToBuy.color = Color.white;
        }
        valueToBuy.font = font;
        valueOnFood.font = font;
        symbols.font = font;
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        this.hideWithAction(delegate() {
            this.destroy();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        });
    }

    public void OnBuyClick()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        int cost = GameModel.Instance.PURCHASE_MORE_FOOD_DIAMOND_COST;
        if (PlayerDataManager.Instance.Current.diamond >= cost)
        {
            OnPurchaseSuccess(cost, PURCHASE_NUM_OF_FOOD);

            // update color interact
            if (PlayerDataManager.Instance.Current.diamond < cost)
            {
                valueToBuy.color = Color.red;
            }
            else
            {
                valueToBuy.color = Color.white;
            }
        }
        else
        {
            OnPurchaseFail();
        }
    }

    public void OnWatchVideoClick()
    {
        Singleton<SoundController>.Instance.playButtonSound ();
        Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("FREE_FOOD");
        // Only the reward callback is given; the cancel and pre-show callbacks are null.
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds( AdsId.moreFood ,
            () => { // reward 
                PlayerDataManager.Instance.Current.fish += PURCHASE_NUM_OF_FOOD;
                MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerDataManager.Instance.Current.fish);
                OnTouchCloseButton();
            },null,null
        );

    }

    public void OnAskFriendsClick()
    {
        Singleton<SoundController>.Instance.playButtonSound();
		if (MonoSingleton<SocialController>.Instance.isUserLoggedInFacebook()) {
			hideWithAction (delegate() {
				destroy ();
				AppManager.ShowDialog ("prefabs/simulation/DialogAskFriends", null, null);
			});
		} else {
			hideWithAction (delegate() {
				destroy ();
				AppManager.ShowYesNo (Singleton<GameText>.Instance.TEXT_FACEBOOK_LOGIN_REQUIRE,
					Singleton<GameText>.Instance.TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_MAILBOX,
					() => {
					MonoSingleton<SocialController>.Instance.loginWithGetSocial (() => {
						AppManager.ShowDialog ("prefabs/simulation/DialogAskFriends", null, null);
					}, () => {
							AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_TITLE, Singleton<GameText>.Instance.TEXT_LOGIN_ERROR_MESSAGE);
					});
                        // This runs right after loginWithGetSocial is called, not from its success
                        // or failure callbacks.
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, () => {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, () => {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                }, Singleton<GameText>.Instance.TEXT_DIALOG_OKIE, Singleton<GameText>.Instance.TEXT_PREFAB_EXTEND_POPULATION_LATER);
			});
		}
    }

    /// <summary>
    /// Deducts diamonds and adds fish before closing, then saves player data after the hide has
    /// been started.
    /// </summary>
    private void OnPurchaseSuccess(int diamondCost, int fistGain)
    {
		Singleton<AnalyticManager>.Instance.SetDiamondUseEvent (diamondCost, "MORE_FOOD", "NONE", "FOOD", "NONE");

		PlayerDataManager.Instance.Current.diamond -= diamondCost;
        PlayerDataManager.Instance.Current.fish += fistGain;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.updateDiamond(true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(PlayerDataManager.Instance.Current.fish);

        this.OnTouchCloseButton();

        PlayerDataManager.Instance.Save();
    }

    private void OnPurchaseFail()
    {
        this.hideWithAction(delegate() {
            AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                () => {
                    // The shop's callback re-enables and shows this dialog so the purchase can be
                    // tried again. The source tag marks food as the reason for the shop visit.
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop (OpenShopTo.Diamond,()=>{
                        this.enable();
                        this.Show();}, null);
						IAPController.source = "FOOD";
					
                }, () => {
                    // Declining restores the simulation UI and destroys this dialog, which until
                    // now was only hidden.
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                    this.destroy();
                });
        });
    }
}
