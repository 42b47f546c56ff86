/*
 * A Unity shop dialog with three sliding tab panels (featured, toys and a third panel), coin and
 * diamond counters, scroll-to-section jumps in the featured list, and a purchase tally kept only
 * while the shop stays open. OpenShop activates the object, which runs OnEnable to refresh
 * counters and texts, start the daily countdown in simulation scenes and fire any stored open
 * callback; it then picks a panel and scroll target and stores the callbacks for this visit. Tab
 * buttons wired in InitButtons and horizontal swipes read in Update both go through the three
 * DoOpen methods, which reorder tab siblings, swap tab sprites and tween the panels so the chosen
 * one sits at local x 0. CloseShop hides the object, restores cameras for the active scene, fires
 * the close callback once and releases the active-dialog slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using IAP;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Identifies which of the three tab panels is showing; currentShop holds it so that swipes and tab
/// clicks know where they start.
/// </summary>
public enum Shop { Feature, Toys, Monetizr }

public class ShopManager : Dialog
{
    public Text UILabelPowerUp;

	[Header("Configs")]
    public RectTransform[] ShopContents;
    public RectTransform OfferContent;
    /// <summary>
    /// Fixed screen point that MovingTo aligns a section label with.
    /// </summary>
    public RectTransform UILockPosition;
    /// <summary>
    /// Section label anchors indexed by the numbers passed to MovingTo; an index outside this array
    /// throws.
    /// </summary>
    public RectTransform[] LabelLockPosition;
    public float DistanceYContents = 100;
	protected Shop currentShop;

    [Header("Cost")]
	public Text UITextCoins;
	public Text UITextDiamonds;
    public Button UIBuyCoins;
    public Button UIBuyDiamonds;

	[Header("Settings")]
	public Button UITabFeature;
	public Button UITabToys;
    public Button UITabMonetizr;
	public Button UICloseShop;
    public ScrollRect UIFeatureScroll;
	public HorizontalLayoutGroup UITab;

	[Header("Contents")]
	public Image UIFeatureContents;
	public Image UIToysContents;
    public Image UIMonetizrContents;
    
    public RectTransform UIContents;
    public Image UIContentsBackground;

    [Header("Sprites")]
    [Tooltip("The sprite when player tab on tabs and this tabs will be Deactive")]
    public Sprite SpriteOnDeactive;

    [Tooltip("The sprite when player tab on tabs and this tabs will be active")]
    public Sprite SpriteOnActive;

    [Header("Time Called")]
    [SerializeField] private Text[] timeCoutDown = null;
    [SerializeField] private Text[] refreshIn = null;
    /// <summary>
    /// Day of the month when the shop last refreshed, loaded from PlayerPrefs in OnEnable and
    /// compared by ResetTime.
    /// </summary>
    protected int Day;
    /// <summary>
    /// Subtracted from the current clock fields in TimeDown to show the time left until midnight.
    /// </summary>
    protected int HourTotal = 23;
    protected int MinuteTotal = 59;
    protected int SecondTotal = 60;
    /// <summary>
    /// Purchase counts per item id. OnEnable clears it, so counts only last until the shop is
    /// enabled again.
    /// </summary>
    protected Dictionary<string, int> Purchased = new Dictionary<string, int>();

    public static ShopManager Instance;
    /// <summary>
    /// Handles of the counter animations, kept so a new animation can stop the previous one before
    /// it starts.
    /// </summary>
    protected Coroutine LastCoinThread;
    protected Coroutine LastDiamondThread;
    protected Transform transf;
    public bool IsShopOpening;
    public Image UIFadeSystems;

    [Header("Shop Details")]
    public ShopDetails ShopConfig;

    protected Action OnCompleteCloseShop;
    protected Action OnCompleteOpenShop;

    public bool IsUseWipe;
    /// <summary>
    /// Replaced in Start with 20% of the screen height; a swipe must move farther than this
    /// horizontally to change tabs.
    /// </summary>
    private float DistanceWipe = 20;

    [HideInInspector]
    public Vector3 localItemScale;

    [HideInInspector]
    public ClothShopItem itemsClothes;

    public Text UILabelShop;

    public void OpenFade() {
        UIFadeSystems.gameObject.SetActive(true);
    }

    public void CloseFade() {
        UIFadeSystems.gameObject.SetActive(false);
    }

    /// <summary>
    /// If the object was inactive, OnEnable runs inside SetActive below. That is before SetAction
    /// stores this call's callbacks, so the open callback given here is not run by this enable.
    /// Feature cases first show the featured panel and then scroll to a section index. Match3 cases
    /// only scroll, because that scene's content is indexed differently.
    /// </summary>
    public void OpenShop(OpenShopTo openShopTo = OpenShopTo.None, Action OnCompletedOpenShop = null, Action OnCompletedCloseShop = null)
    {
        gameObject.SetActive(true);
        // Kills any scroll tween still running on the content so the new MovingTo target does not
        // race an old one.
        UIContents.DOKill();

        switch (openShopTo)
        {
            case OpenShopTo.None:
                DoOpenFeatureContent();
                break;
            case OpenShopTo.Cats:
                DoOpenFeatureContent();
                MovingTo(0);
                break;
            case OpenShopTo.Coin:
                DoOpenFeatureContent();
                MovingTo(5);
                break;
            case OpenShopTo.Diamond:
                DoOpenFeatureContent();
                MovingTo(4);
                break;
            case OpenShopTo.Gift:
                DoOpenFeatureContent();
                MovingTo(1);
                break;
            case OpenShopTo.Offer:
                DoOpenFeatureContent();
                MovingTo(2);
                break;
            case OpenShopTo.Monetizr:
                DoOpenMonetizrShop();
                break;
            case OpenShopTo.Toy:
                DoOpenToysContents();
                break;
            case OpenShopTo.Match3Coin:
                MovingTo(2);
                break;
            case OpenShopTo.Match3Diamonds:
                MovingTo(1);
                break;
            case OpenShopTo.Match3Angle:
                MovingTo(0);
                break;
            case OpenShopTo.Match3CatGallob:
                MovingTo(3);
                break;
            case OpenShopTo.Match3CatPaw:
                MovingTo(4);
                break;
        }

        SetAction(OnCompletedOpenShop, OnCompletedCloseShop);
    }

    /// <summary>
    /// Switches panel or scroll position while the shop is already open, with no activation and no
    /// callback changes. The coin and diamond cases also hide the fade overlay that the
    /// not-enough-currency warnings show.
    /// </summary>
    public void MovingToShop(OpenShopTo shopTo) {
        switch (shopTo) {
            case OpenShopTo.None:
                DoOpenFeatureContent();
                break;
            case OpenShopTo.Cats:
                DoOpenFeatureContent();
                MovingTo(0);
                break;
            case OpenShopTo.Coin:
				CloseFade();
                DoOpenFeatureContent();
                MovingTo(5);
                break;
            case OpenShopTo.Diamond:
				CloseFade();
                DoOpenFeatureContent();
                MovingTo(4);
                break;
            case OpenShopTo.Monetizr:
                DoOpenMonetizrShop();
                break;
            case OpenShopTo.Gift:
                DoOpenFeatureContent();
                MovingTo(3);
                break;
            case OpenShopTo.Offer:
                DoOpenFeatureContent();
                MovingTo(2);
                break;
            case OpenShopTo.Toy:
                DoOpenToysContents();
                break;
            case OpenShopTo.Match3Coin:
				CloseFade();
                MovingTo(2);
                break;
            case OpenShopTo.Match3Diamonds:
				CloseFade();
                MovingTo(1);
                break;
            case OpenShopTo.Match3Angle:
                MovingTo(0);
                break;
            case OpenShopTo.Match3CatGallob:
                MovingTo(3);
                break;
            case OpenShopTo.Match3CatPaw:
                MovingTo(4);
                break;
        }
    }

    /// <summary>
    /// Replaces both callbacks. Passing nothing clears them, so a later OnEnable or CloseShop will
    /// not run an earlier caller's action.
    /// </summary>
    public void SetAction(Action OnCompletedOpeningShop = null, Action OnCompletedClosedShop = null) {
        OnCompleteOpenShop = OnCompletedOpeningShop;
        OnCompleteCloseShop = OnCompletedClosedShop;
    }

	/// <summary>
	/// Scrolls so the chosen label lines up with UILockPosition. For example, label at world y 800
	/// and lock at 600 gives an offset of 200, so the content tweens from its current y down by 200
	/// over half a second.
	/// </summary>
	public void MovingTo(int indexLabel)
	{
		// Stops the ScrollRect's own inertia; otherwise its velocity would keep shifting the
		// content while the tween moves it.
		UIFeatureScroll.StopMovement();
		float Xcaculator = LabelLockPosition[indexLabel].position.y - UILockPosition.position.y;
		float TargetMove = UIContents.position.y - Xcaculator;
		UIContents.DOMoveY(TargetMove, 0.5f).SetEase(Ease.OutExpo);
	}

	/// <summary>
	/// Sets the static Instance and collapses the offer section before layout is computed.
	/// </summary>
	protected override void Awake()
	{
		Instance = this;
		transf = transform;
        TurnOFFOffer();

        // While the layout group still arranges the tabs, they keep their left-to-right order
        // Feature, Toys, third; loadFrame later takes over the ordering.
        if (UITab != null && UITab.enabled)
        {
            if (UITabFeature != null)
            {
                UITabFeature.transform.SetSiblingIndex(0);
            }
            if (UITabToys != null)
            {
                UITabToys.transform.SetSiblingIndex(1);
            }
            if (UITabMonetizr != null)
            {
                UITabMonetizr.transform.SetSiblingIndex(2);
            }
        }
    }

	/// <summary>
	/// Hiding the offer section changes the total height, so the content is sized again right
	/// after.
	/// </summary>
	public void TurnOFFOffer()
	{
        if (OfferContent != null) {
            OfferContent.gameObject.SetActive(false);
        }
		CaculateSizeContent();
	}

	/// <summary>
	/// Sizes the scroll content to fit the active sections plus padding, then places each section.
	/// Screen.height / Screen.width is integer division, so a 1920x1080 screen gives 1 and the
	/// padding is 300, while a screen wider than tall gives 0.
	/// </summary>
	public void CaculateSizeContent()
	{
		float TotalContent = 0;
		for (int i = 0; i < ShopContents.Length; i++)
		{
			if (ShopContents[i].gameObject.activeSelf)
			{
				TotalContent += ShopContents[i].rect.height;
			}
		}

		UIContents.sizeDelta = new Vector2(UIContents.sizeDelta.x, TotalContent + Screen.height / Screen.width * 300);
		UIContentsBackground.rectTransform.sizeDelta = new Vector2(UIContentsBackground.rectTransform.sizeDelta.x, TotalContent + Screen.height / Screen.width * 300 + 1000);
		// Starts the content at -TotalContent on y, which sets where the list sits before any
		// scrolling.
		UIContents.localPosition = new Vector3(UIContents.localPosition.x, -TotalContent, UIContents.localPosition.z);

		float CountPosition = Screen.height / Screen.width * 300;

		// Stacks sections from the last upward, centring each at the running height minus half its
		// own. With padding 300 and active heights 400 then 200: the last is centred at
		// 300+200-100=400 and the first at 500+400-200=700.
		for (int i = ShopContents.Length - 1; i >= 0; i--)
		{
			if (ShopContents[i].gameObject.activeSelf)
			{
				CountPosition += ShopContents[i].rect.height;
				ShopContents[i].localPosition = new Vector3(0, CountPosition - ShopContents[i].rect.height / 2, 0);
			}
		}
	}

	protected override void Start()
	{
        // Uses the real screen height, so the swipe threshold scales with the device.
        DistanceWipe = Screen.height * 20 / 100;
        InitButtons();
	}

	/// <summary>
	/// Runs each time the shop is shown. It resets state, reloads the stored refresh day, refreshes
	/// counters and localized texts and claims the active-dialog slot.
	/// </summary>
	protected override void OnEnable()
	{
		state = State.IDLE;
		IsShopOpening = true;

		Day = PlayerPrefs.GetInt("[Day]ShopReseting");

		if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
			// The countdown only ticks in the simulation scenes. OnDisable cancels it, so each
			// enable starts a single repeating call.
			InvokeRepeating("TimeDown", 0f, 1f);
		}
        UpdateCoinsAndDiamonds(false);

		Purchased.Clear();
        
        if(!ReferenceEquals(MoreDiamonds.Instance, null)) {
            MoreDiamonds.Instance.CompleteAction();
        }

        // The open callback runs once and is then cleared, so re-enabling does not repeat it.
        if (!ReferenceEquals(OnCompleteOpenShop, null)) {
            OnCompleteOpenShop.Invoke();
            OnCompleteOpenShop = null;
        }

        this.UpdateLanguage();

        AppManager.mCurrentActiveDialog = this;
        // Defers loadFrame by about one frame's duration, so the layout group can position the
        // tabs before it is switched off.
        Invoke("loadFrame", Time.deltaTime);
    }

	/// <summary>
	/// Disables the layout group so the tab positions stay put, then reverses the sibling order. In
	/// Unity UI a later sibling draws on top, so Feature, at index 2, draws above the others.
	/// </summary>
	protected void loadFrame() {
		if (UITab != null) {
			UITab.enabled = false;

			if (UITabFeature != null)
			{
				UITabFeature.transform.SetSiblingIndex(2);
			}
			if (UITabToys != null)
			{
				UITabToys.transform.SetSiblingIndex(1);
			}
			if (UITabMonetizr != null)
			{
				UITabMonetizr.transform.SetSiblingIndex(0);
			}	
		}
	}

    protected override void OnDisable()
    {
        CancelInvoke("TimeDown");
    }

	/// <summary>
	/// Does nothing while the shop object is inactive. Otherwise it either writes the balances
	/// straight into the labels or starts counting animations toward them.
	/// </summary>
	public void UpdateCoinsAndDiamonds(bool IsAnimation = false)
	{
		if (!this.gameObject.activeSelf) {
			return;
		}

		if (IsAnimation)
		{
            // Stops the earlier coin animation first so two coroutines never write the same label.
            if (!ReferenceEquals(LastCoinThread, null))
			{
				if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
					SimulationInstanceBehaviour.Instance.StopCoroutine(LastCoinThread);
				}else if (SceneManager.GetActiveScene().name == "State_Game"){
					GameInstanceBehaviour.Instance.StopCoroutine(LastCoinThread);
				}
			}

			// Coroutines run on the scene's behaviour rather than on this object, so they keep
			// going after the shop hides. In any other scene no animation starts, and the handle
			// keeps its last value.
			if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
				LastCoinThread = SimulationInstanceBehaviour.Instance.StartCoroutine(UpdateCoinAnimation());
			}else if (SceneManager.GetActiveScene().name == "State_Game"){
				LastCoinThread = GameInstanceBehaviour.Instance.StartCoroutine(UpdateCoinAnimation());
			}

            if (!ReferenceEquals(LastDiamondThread, null))
			{
				if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
					SimulationInstanceBehaviour.Instance.StopCoroutine(LastDiamondThread);
				}else if (SceneManager.GetActiveScene().name == "State_Game"){
					GameInstanceBehaviour.Instance.StopCoroutine(LastDiamondThread);
				}
			}

			if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
				LastDiamondThread = SimulationInstanceBehaviour.Instance.StartCoroutine(UpdateDiamondAnimation());
			}else if (SceneManager.GetActiveScene().name == "State_Game"){
				LastDiamondThread = GameInstanceBehaviour.Instance.StartCoroutine(UpdateDiamondAnimation());
			}
		}
		else
		{
			// This path also sets the numeric text that the animations later parse as their start
			// value.
			UITextCoins.text = PlayerDataManager.Instance.Current.coin.ToString();
			UITextDiamonds.text = PlayerDataManager.Instance.Current.diamond.ToString();
		}
	}

	/// <summary>
	/// Steps the coin label from its shown number to the current balance in 100 equal steps, one
	/// per frame. For example, 500 to 700 gives a step of 2; each result is clamped to the target,
	/// so the final step lands exactly on 700 and the loop ends.
	/// </summary>
	IEnumerator UpdateCoinAnimation()
	{
		// Needs the label to hold a plain number; any other text makes float.Parse throw.
		float curretCoin = float.Parse(UITextCoins.text);
		float ratio = (float)(PlayerDataManager.Instance.Current.coin - curretCoin) / 100;
        
		while (curretCoin != PlayerDataManager.Instance.Current.coin)
		{
			// A negative step clamps from below at the target, and a positive one clamps from
			// above, so the value never overshoots either way.
			if (ratio < 0)
			{
                curretCoin = Mathf.Clamp(curretCoin + ratio, PlayerDataManager.Instance.Current.coin, int.MaxValue);
			}
			else
			{
                curretCoin = Mathf.Clamp(curretCoin + ratio, 0, PlayerDataManager.Instance.Current.coin);
			}
			UITextCoins.text = ((int)curretCoin).ToString();
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	/// <summary>
	/// Same stepping as the coin animation, applied to the diamond label and balance: one hundredth
	/// of the difference per frame, clamped at the target.
	/// </summary>
	IEnumerator UpdateDiamondAnimation()
	{
		float currentDiamond = float.Parse(UITextDiamonds.text);
		float ratio = (float)(PlayerDataManager.Instance.Current.diamond - currentDiamond) / 100;

		while (currentDiamond != PlayerDataManager.Instance.Current.diamond)
		{
			if (ratio < 0)
			{
                currentDiamond = Mathf.Clamp(currentDiamond + ratio, (float)PlayerDataManager.Instance.Current.diamond, int.MaxValue);
			}
			else
			{
                currentDiamond = Mathf.Clamp(currentDiamond + ratio, 0, (float)PlayerDataManager.Instance.Current.diamond);
			}
			UITextDiamonds.text = ((int)currentDiamond).ToString();
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}
        
    /// <summary>
    /// Applies localized titles and one shared font to every label. Optional buttons are checked
    /// with ReferenceEquals, which only catches fields that were never assigned.
    /// </summary>
    private void UpdateLanguage() {
        var fontType = FontManager.Instance.GetFont(FontType.PoesenOne);
        if(!ReferenceEquals(UILabelPowerUp, null)) {
            UILabelPowerUp.text = GameText.Instance.TEXT_TITLE_MORE_POWER_UPS;
            UILabelPowerUp.font = fontType;
        }

        if(!ReferenceEquals(UITabFeature, null)) {
            var featureText = UITabFeature.GetComponentInChildren<Text>();
            featureText.text = GameText.Instance.TEXT_TITLE_FEATURED;
            featureText.font = fontType;
        }

        if(!ReferenceEquals(UITabToys, null)) {
            var toysText = UITabToys.GetComponentInChildren<Text>();
            toysText.text = GameText.Instance.TEXT_TITLE_TOYS;
            toysText.font = fontType;
        }

        if(!ReferenceEquals(UICloseShop, null)) {
            var closeText = UICloseShop.GetComponentInChildren<Text>();
            closeText.text = GameText.Instance.TEXT_DAILY_REWARD_CLOSE;
            closeText.font = fontType;
        }

        if(!ReferenceEquals(UITabMonetizr, null)) {
            var monerText = UITabMonetizr.GetComponentInChildren<Text>();
            monerText.text = GameText.Instance.TEXT_MONERTIZR_TITLE;
            monerText.font = fontType;
        }
            
        // Both arrays are iterated without a null check, so they must hold valid labels.
        for (int i = 0; i < refreshIn.Length; i++)
        {
            refreshIn[i].text = GameText.Instance.TEXT_REFRESH_IN;
            refreshIn[i].font = fontType;
        }

        for (int i = 0; i < timeCoutDown.Length; i++)
        {
            timeCoutDown[i].font = fontType;
        }

        // The double negation uses Unity's bool conversion, which is false for a missing or
        // destroyed object.
        if (!!UILabelShop) {
            UILabelShop.text = GameText.Instance.TEXT_PREFAB_SHOP_TITLE;
            UILabelShop.font = fontType;
        }

        // The counter labels are set without checks and must always be assigned.
        UITextCoins.font = fontType;
        UITextDiamonds.font = fontType;
    }

    /// <summary>
    /// Registers the item id with a count of 0 if it is new, then hands the stored purchase count
    /// and item data to ShopConfig for display.
    /// </summary>
    public void InitDetail(
		ShopDetails.TypeItems typeItems,
		string idItem,
		int sellPrice,
		ShopDetails.Currency currency,
		Sprite iconItems,
		string nameItems,
        bool IsSale = false, int originPrice = 0, string description = ""
	){
        int purchases = 0;
        if (!Purchased.ContainsKey(idItem)) {
            Purchased.Add(idItem, 0);
        }else {
            purchases = Purchased[idItem];
        }

        ShopConfig.Init(purchases, typeItems, idItem, sellPrice, currency, iconItems, nameItems, IsSale, originPrice, description);
	}

	/// <summary>
	/// Variant for items whose icon is a GameObject instead of a Sprite; it passes an empty
	/// description.
	/// </summary>
	public void InitDetail(
		ShopDetails.TypeItems typeItems,
		string idItem,
		int sellPrice,
		ShopDetails.Currency currency,
        GameObject iconItems,
		string nameItems,
        bool IsSale = false, int originPrice = 0
	){
        int purchases = 0;
        if(!Purchased.ContainsKey(idItem)){
            Purchased.Add(idItem, 0);
        } else{
            purchases = Purchased[idItem];
        }

        ShopConfig.Init(purchases, typeItems, idItem, sellPrice, currency, iconItems, nameItems, IsSale, originPrice, string.Empty);
	}

    /// <summary>
    /// The first call for an unknown id only registers it at 0; each later call adds one.
    /// </summary>
    public void AddPurchase(string idItem) {
        if (!Purchased.ContainsKey(idItem)) {
            Purchased.Add(idItem, 0);
        }else {
            Purchased[idItem]++;
        }
    }

    /// <summary>
    /// Unknown ids read as 0 and are not added to the dictionary.
    /// </summary>
    public int PurchasedValue(string idItem) {
        if (!Purchased.ContainsKey(idItem)) {
            return 0;
        }else {
            return Purchased[idItem];
        }
    }

    /// <summary>
    /// Reads a single-finger swipe when IsUseWipe is set. Began and Moved only record x; on Ended
    /// the horizontal distance decides the tab. Tabs run Feature, Toys, third. A rightward swipe
    /// steps left along that order, a leftward swipe steps right, and the ends do nothing.
    /// </summary>
    private void Update() {
        if (IsUseWipe) {
            if (Input.touchCount == 1) {
                var touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began) {
                    XCurrent = touch.position.x;
                    XNext = touch.position.x;
                } else if (touch.phase == TouchPhase.Moved) {
                    XNext = touch.position.x;
                } else if (touch.phase == TouchPhase.Ended) {
                    XNext = touch.position.x;

                    // For example, on a 1920-pixel-tall screen the threshold is 384, so a finger
                    // lifted more than 384 pixels right of where it began counts as a rightward
                    // swipe.
                    if (XNext - XCurrent > DistanceWipe) {
                        switch (currentShop) {
                            case Shop.Feature:
                                break;
                            case Shop.Monetizr:
                                DoOpenToysContents();
                                break;
                            case Shop.Toys:
                                DoOpenFeatureContent();
                                break;
                        }
                    } else {
                        if (XCurrent - XNext > DistanceWipe) {
                            switch (currentShop) {
                                case Shop.Feature:
                                    DoOpenToysContents();
                                    break;
                                case Shop.Monetizr:
                                    break;
                                case Shop.Toys:
                                    DoOpenMonetizrShop();
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
    private float XCurrent;
    private float XNext;

    private Coroutine LastUpdate;

	/// <summary>
	/// Brings the featured panel to x 0 and sends toys one panel width to the right and the third
	/// panel past it. Panels that leave the view are deactivated when their tween completes.
	/// </summary>
	private void DoOpenFeatureContent()
	{
		// The sibling order only matters once loadFrame has disabled the layout group; the active
		// tab goes last so it draws on top.
		if (UITab == null || !UITab.enabled)
		{
			if (UITabFeature != null)
			{
				UITabFeature.transform.SetSiblingIndex(2);
			}
			if (UITabToys != null)
			{
				UITabToys.transform.SetSiblingIndex(1);
			}
			if (UITabMonetizr != null)
			{
				UITabMonetizr.transform.SetSiblingIndex(0);
			}
		}

        if (!ReferenceEquals(SpriteOnActive, null)) {
            // UITabFeature is not null-checked here, so an assigned active sprite requires that
            // tab to exist.
            UITabFeature.image.sprite = SpriteOnActive;
        }

        if (!ReferenceEquals(SpriteOnDeactive, null)) {
            if (!ReferenceEquals(UITabToys, null)) {
                UITabToys.image.sprite = SpriteOnDeactive;
            }
            if (!ReferenceEquals(UITabMonetizr, null)) {
                UITabMonetizr.image.sprite = SpriteOnDeactive;
            }
        }

		if (!ReferenceEquals(UIFeatureContents, null))
		{
			UIFeatureContents.gameObject.SetActive(true);
			// Kills the panel's running tween before starting a new one, so rapid tab changes do
			// not leave a panel stuck halfway.
			UIFeatureContents.rectTransform.DOKill();
			UIFeatureContents.rectTransform.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutExpo);

			if (!ReferenceEquals(UIToysContents, null))
			{
				UIToysContents.gameObject.SetActive(true);
				UIToysContents.rectTransform.DOKill();
				UIToysContents.rectTransform.DOLocalMoveX(UIToysContents.rectTransform.rect.width, 0.4f).SetEase(Ease.OutExpo).OnComplete(() =>
				{
					UIToysContents.gameObject.SetActive(false);
				});

                // The third panel is moved only inside the toys check and is not null-checked
                // itself.
                UIMonetizrContents.gameObject.SetActive(true);
                UIMonetizrContents.rectTransform.DOKill();
                UIMonetizrContents.rectTransform.DOLocalMoveX(UIToysContents.rectTransform.rect.width + UIMonetizrContents.rectTransform.rect.width, 0.4f).SetEase(Ease.OutExpo).OnComplete(() =>
                {
                    UIMonetizrContents.gameObject.SetActive(false);
                });
			}
		}

		currentShop = Shop.Feature;
	}

	/// <summary>
	/// Brings the toys panel to x 0, pushes the featured panel one width to the left and the third
	/// panel one width to the right, deactivating each once its slide finishes.
	/// </summary>
	private void DoOpenToysContents()
	{
		if (UITab == null || !UITab.enabled)
		{
			if (UITabFeature != null)
			{
				UITabFeature.transform.SetSiblingIndex(0);
			}
			if (UITabToys != null)
			{
				UITabToys.transform.SetSiblingIndex(2);
			}
			if (UITabMonetizr != null)
			{
				UITabMonetizr.transform.SetSiblingIndex(1);
			}
		}

		if (!ReferenceEquals(SpriteOnActive, null))
		{
            UITabToys.image.sprite = SpriteOnActive;
		}

		if (!ReferenceEquals(SpriteOnDeactive, null))
		{
			if (!ReferenceEquals(UITabFeature, null))
			{
                UITabFeature.image.sprite = SpriteOnDeactive;
			}
            if (!ReferenceEquals(UITabMonetizr, null))
            {
                UITabMonetizr.image.sprite = SpriteOnDeactive;
            }
		}

		if (!ReferenceEquals(UIToysContents, null))
		{
			UIToysContents.gameObject.SetActive(true);
			UIToysContents.rectTransform.DOKill();
			UIToysContents.rectTransform.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutExpo);

			if (!ReferenceEquals(UIFeatureContents, null))
			{
				UIFeatureContents.gameObject.SetActive(true);
				UIFeatureContents.rectTransform.DOKill();
				UIFeatureContents.rectTransform.DOLocalMoveX(-UIFeatureContents.rectTransform.rect.width, 0.4f).SetEase(Ease.OutExpo).OnComplete(() =>
				{
					UIFeatureContents.gameObject.SetActive(false);
				});

                UIMonetizrContents.gameObject.SetActive(true);
                UIMonetizrContents.rectTransform.DOKill();
                UIMonetizrContents.rectTransform.DOLocalMoveX(UIMonetizrContents.rectTransform.rect.width, 0.4f).SetEase(Ease.OutExpo).OnComplete(() =>
                {
                    UIMonetizrContents.gameObject.SetActive(false);
                });
			}
		}
		currentShop = Shop.Toys;
	}

    /// <summary>
    /// Brings the third panel to x 0 and sends toys one width left and the featured panel two
    /// widths left, so the strip keeps the order Feature, Toys, third.
    /// </summary>
    private void DoOpenMonetizrShop() {
        if (UITab == null || !UITab.enabled)
        {
            if (UITabFeature != null)
            {
                UITabFeature.transform.SetSiblingIndex(0);
            }
            if (UITabToys != null)
            {
                UITabToys.transform.SetSiblingIndex(1);
            }
            if (UITabMonetizr != null)
            {
                UITabMonetizr.transform.SetSiblingIndex(2);
            }
        }

        if (!ReferenceEquals(SpriteOnActive, null))
        {
            UITabMonetizr.image.sprite = SpriteOnActive;
        }

        if (!ReferenceEquals(SpriteOnDeactive, null))
        {
            if (!ReferenceEquals(UITabToys, null))
            {
                UITabToys.image.sprite = SpriteOnDeactive;
            }
            if (!ReferenceEquals(UITabFeature, null))
            {
                UITabFeature.image.sprite = SpriteOnDeactive;
            }
        }

        if (!ReferenceEquals(UIMonetizrContents, null) && !ReferenceEquals(UIMonetizrContents.rectTransform, null))
        {
            UIMonetizrContents.gameObject.SetActive(true);
            UIMonetizrContents.rectTransform.DOKill();
            UIMonetizrContents.rectTransform.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutExpo);

            // The off-screen panels move only when both exist, because the featured offset uses
            // the toys panel's width.
            if (!ReferenceEquals(UIFeatureContents, null) && !ReferenceEquals(UIToysContents, null))
            {
                UIFeatureContents.gameObject.SetActive(true);
                UIFeatureContents.rectTransform.DOKill();
                UIFeatureContents.rectTransform.DOLocalMoveX(-UIFeatureContents.rectTransform.rect.width - UIToysContents.rectTransform.rect.width, 0.4f).SetEase(Ease.OutExpo).OnComplete(() =>
                    {
                        UIFeatureContents.gameObject.SetActive(false);
                    });

                UIToysContents.gameObject.SetActive(true);
                UIToysContents.rectTransform.DOKill();
                UIToysContents.rectTransform.DOLocalMoveX(-UIToysContents.rectTransform.rect.width, 0.4f).SetEase(Ease.OutExpo).OnComplete(() =>
                    {
                        UIToysContents.gameObject.SetActive(false);
                    });
            }
        }
        currentShop = Shop.Monetizr;
    }

    /// <summary>
    /// Called once from Start, so listeners are added once per instance. Tab buttons are wired only
    /// in the simulation scenes; the close button is wired in every scene.
    /// </summary>
    public void InitButtons()
    {
        if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
        {
            // The buy buttons are wired only if the simulation delegate already exists when Start
            // runs.
            if (!ReferenceEquals(UI_SimulationDelegate.Instance, null)) {
                UIBuyCoins.onClick.AddListener(delegate {
                    UI_SimulationDelegate.Instance.OnTouchCoinShopButton();
                });

                UIBuyDiamonds.onClick.AddListener(delegate {
                    UI_SimulationDelegate.Instance.OnTouchDiamondShopButton();
                });
            }

            if (!ReferenceEquals(UITabFeature, null)) {
                UITabFeature.onClick.AddListener(delegate {
                    // Clicking the tab that is already showing does nothing, which avoids
                    // replaying its slide.
                    if (currentShop != Shop.Feature) {
                        DoOpenFeatureContent();
                    }
                });
            }

            if (!ReferenceEquals(UITabToys, null)) {
                UITabToys.onClick.AddListener(delegate {
                    if (currentShop != Shop.Toys) {
                        DoOpenToysContents();
                    }
                });
            }

            if (!ReferenceEquals(UITabMonetizr, null)) {
                UITabMonetizr.onClick.AddListener(delegate {
                    if (currentShop != Shop.Monetizr) {
                        DoOpenMonetizrShop();
                    }
                });
            }
        }else if (SceneManager.GetActiveScene().name == "State_Game") {
            // In the match-3 scene the buy buttons reopen the shop at a currency section. The
            // close callback turns off the black overlay, hides the resource HUD and gives touch
            // back to power-ups and the board.
            UIBuyCoins.onClick.AddListener(delegate {
                GameInstanceBehaviour.Instance.OpenShop(OpenShopTo.Match3Coin, delegate {
                    GameInstanceBehaviour.Instance.black.turnOff();
                    GameInstanceBehaviour.Instance.resourceHUD.SetActive(false);
                    PowerUpManager.Instance.enableTouchPowerUp(-1);
                    BoardBehaviours.Instance.enableBoardTouch();
                });
            });

            UIBuyDiamonds.onClick.AddListener(delegate {
                GameInstanceBehaviour.Instance.OpenShop(OpenShopTo.Match3Diamonds, delegate {
                    GameInstanceBehaviour.Instance.black.turnOff();
                    GameInstanceBehaviour.Instance.resourceHUD.SetActive(false);
                    PowerUpManager.Instance.enableTouchPowerUp(-1);
                    BoardBehaviours.Instance.enableBoardTouch();
                });
            });
        }

		if (!ReferenceEquals(UICloseShop, null)) {
			UICloseShop.onClick.AddListener(delegate {
				Singleton<SoundController>.Instance.playButtonSound();

				CloseShop();
			});
		}
    }

    /// <summary>
    /// Clears the static reference so nothing reaches a destroyed shop through Instance.
    /// </summary>
    public void OnDestroy()
    {
        Instance = null;
    }

	/// <summary>
	/// Hiding the object first triggers OnDisable, which stops the countdown. Then the scene
	/// cameras are swapped back, the close callback runs once and is cleared, and the active-dialog
	/// slot is released only if this shop still holds it.
	/// </summary>
	public void CloseShop()
	{
        IsShopOpening = false;
		transf.gameObject.SetActive(false);

		if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
			SimulationInstanceBehaviour.Instance.mainCamera.enabled = true;
			SimulationInstanceBehaviour.Instance.shopCamera.enabled = false;
			SimulationInstanceBehaviour.Instance.uiCamera.enabled = true;
			// The bottom UI is only hidden again when the item panel is showing.
			if (PanelItemBehaviour.Instance.state == Panel.State.APPEAR)
			{
				SimulationInstanceBehaviour.Instance.hideBotUI(false, true);
			}
		}else if (SceneManager.GetActiveScene().name == "State_Game"){
			GameInstanceBehaviour.Instance.GamePlayCamera.enabled = true;
			GameInstanceBehaviour.Instance.ShopCamera.enabled = false;
		}

        if (!ReferenceEquals(OnCompleteCloseShop, null)) {
            OnCompleteCloseShop.Invoke();
            OnCompleteCloseShop = null;
        }

        if (AppManager.mCurrentActiveDialog == this) {
            AppManager.mCurrentActiveDialog = null;
        }

		// After closing in a simulation scene, it checks chests unless one is already unlocking.
		if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II") {
			if (!SimulationInstanceBehaviour.Instance.isUnlockingChest) {
				SimulationInstanceBehaviour.Instance.CheckUnlockChest(true);
			}
		}
	}

    /// <summary>
    /// The back key closes the shop only when it is the active dialog, so a dialog on top of it
    /// handles the key first.
    /// </summary>
    public override void OnTouchBackKey() {
        if (AppManager.mCurrentActiveDialog == this) {
            base.OnTouchBackKey();
            this.CloseShop();
        }
	}

    /// <summary>
    /// Called every second. It first checks for a new day, then writes the time left until midnight
    /// to each countdown label. At 14:30:15 it shows 09:29:45; because SecondTotal is 60, a whole
    /// minute shows 60 seconds rather than 00.
    /// </summary>
    private void TimeDown()
    {
        ResetTime();

        for (int i = 0; i < timeCoutDown.Length; i++)
        {
            timeCoutDown[i].text = (HourTotal - DateTime.Now.Hour).ToString("00") + ":" + (MinuteTotal - DateTime.Now.Minute).ToString("00") + ":" + (SecondTotal - DateTime.Now.Second).ToString("00");
        }
    }

    /// <summary>
    /// Compares only the day of the month. On a change it refreshes the slot and sale sections and
    /// saves the day, so the refresh runs once per day across restarts.
    /// </summary>
    private void ResetTime() {
        if (Day != DateTime.Now.Day) {
            Day = DateTime.Now.Day;

            CatShop.Instance.InitDogSlot();
            SaleOFFShop.Instance.Init();

            PlayerPrefs.SetInt("[Day]ShopReseting", Day);
        }
    }

    /// <summary>
    /// Shows the fade and a yes/no dialog. Yes jumps to movingTo within the open shop; every branch
    /// removes the fade and hands the active-dialog slot back to this shop.
    /// </summary>
    public void WarnNotEnoughDiamond(string layerName = "overlay", OpenShopTo movingTo = OpenShopTo.Diamond) {
        OpenFade();
        AppManager.ShowYesNo(GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate {
            CloseFade();
            MovingToShop(movingTo);
            AppManager.mCurrentActiveDialog = this;
        }, delegate {
            CloseFade();
            AppManager.mCurrentActiveDialog = this;
        }, delegate {
            CloseFade();
            AppManager.mCurrentActiveDialog = this;
        }, GameText.Instance.TEXT_DIALOG_YES, GameText.Instance.TEXT_DIALOG_NOT_NOW, 0, layerName);
    }

    /// <summary>
    /// Same flow as the diamond warning, with coin texts and coins as the default target.
    /// </summary>
    public void WarnNotEnoughCoin(string layerName = "overlay", OpenShopTo movingTo = OpenShopTo.Coin) {
        OpenFade();
        AppManager.ShowYesNo(GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, GameText.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, delegate {
            CloseFade();
            MovingToShop(movingTo);
            AppManager.mCurrentActiveDialog = this;
        }, delegate {
            CloseFade();
            AppManager.mCurrentActiveDialog = this;
        }, delegate {
            CloseFade();
            AppManager.mCurrentActiveDialog = this;
        }, GameText.Instance.TEXT_DIALOG_YES, GameText.Instance.TEXT_DIALOG_NOT_NOW, 0, layerName);
    }
}
