/*
 * Shows one shop item in a detail dialog and carries out its purchase. The private Init fills
 * either the toy board, when a description is given, or the normal board. It sets plain or sale
 * pricing and the currency icon, plays the opening animation, and then calls UpdateMoney, which
 * sets IsReadyToBuy from the player's balance. DoBuy reads that flag: when false it closes the
 * dialog and opens a not-enough-currency warning; when true it deducts the cost and hands off to
 * the handler for the item's type. CloseTheDetailShop animates the board away and returns the
 * active dialog to ShopManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class ShopDetails : Dialog
{
    /// <summary>
    /// Chooses which purchase handler DoBuy calls after the cost is paid.
    /// </summary>
    public enum TypeItems
    {
        Cats,
        Gift,
        Toys,
        Clothes
    }
    public enum Currency
    {
        Coins,
        Diamonds,
        /// <summary>
        /// Alias with the same value as Diamonds, so every switch case on Diamonds also matches it.
        /// </summary>
        Diamond = Diamonds,
    }

    #region PRPERTIES
    [Header("Configs")]
    /// <summary>
    /// This Board Only show toy items
    /// </summary>
    public Transform BoardToys;
    /// <summary>
    /// This Board show normal all items
    /// </summary>
    public Transform BoardNormal;

    public Image UIIconItems;

    public Text UINameItems;
    public Text UIStatusPurchased;
    public Text UIValueOnPurchased;
    public Text UIOriginPrices;

    public Image UIIconCurrency;
    public Sprite UIIconCoin, UIIconDiamonds;

    public Transform UIDialogDetail;

    public Image UILine;
    public Image UIFade;

    [Header("Config Sale")]
    /// <summary>
    /// This UI only show when board was active
    /// </summary>
    public Text UISellPrices;
    public Text UISellOriginPrice;
    /// <summary>
    /// Seconds used by the fade and by the scale-in and scale-out tweens.
    /// </summary>
    protected float Duration_Animation = 0.4f;
    #region DATA
    /// <summary>
    /// Objects placed under UIIconItems as item icons. Init hides every one of them before showing
    /// the icon for the current item.
    /// </summary>
    protected List<GameObject> listCreate = new List<GameObject>();

    /// <summary>
    /// Item data kept from the last Init; DoBuy and its handlers read these fields.
    /// </summary>
    protected string IdItem;
    protected TypeItems typeItems;
    protected int Cost;
    protected Currency currency;
    /// <summary>
    /// Set only by UpdateMoney: true when the balance in the chosen currency is at least Cost.
    /// </summary>
    protected bool IsReadyToBuy;
    #endregion

    #region Toy Config
    [Header("Toy Config")]
    public Image UIToyIconItems;
    public Image UIToyIconCurrency;

    public Text UIToyPrice, UIToyDescription, UIToyLableItems, UIToyNumberPurchase, UIToyStatusPurchase;
    #endregion

    /// <summary>
    /// Guards CloseTheDetailShop against running twice; InitEffect clears it when the dialog opens.
    /// </summary>
    protected bool IsShopClose;
    #endregion
    #region Functions

    #region Animatios
    private void InitEffect()
    {
        // Activates the dialog first so the tweens below run on a visible object.
        gameObject.SetActive(true);
        UIFade.DOFade(0.6f, Duration_Animation);
        if (BoardNormal.gameObject.activeSelf)
        {
            UIDialogDetail.localScale = Vector3.zero;
            // The sale line starts filling only after the pop-in completes. By then Init has
            // already reset its fill to 0 in the same frame, so it always animates from empty.
            UIDialogDetail.DOScale(Vector3.one, Duration_Animation).SetEase(Ease.OutBack).OnComplete(() =>
            {
                UILine.DOFillAmount(1, 0.5f);
            });
        }
        if (BoardToys.gameObject.activeSelf)
        {
            BoardToys.localScale = Vector3.zero;
            BoardToys.DOScale(Vector3.one, Duration_Animation).SetEase(Ease.OutBack);
        }
        IsShopClose = false;
    }
    #endregion
    public void Init(int valuePurchased, TypeItems typeItems, string idItem, int sellPrice, Currency currency, Sprite iconItems, string nameItems, bool IsSale = false, int originPrice = 0, string description = "")
    {
        // Sprite overload; passes null for the object icon.
        Init(valuePurchased, typeItems, idItem, sellPrice, currency, iconItems, null, nameItems, IsSale, originPrice, description);
    }
    public void Init(int valuePurchased, TypeItems typeItems, string idItem, int sellPrice, Currency currency, GameObject iconItems, string nameItems, bool IsSale = false, int originPrice = 0, string description = "")
    {
        // Object overload; passes null for the sprite, so both sprite images keep whatever they
        // showed last.
        Init(valuePurchased, typeItems, idItem, sellPrice, currency, null, iconItems, nameItems, IsSale, originPrice, description);
    }
    private void Init(int valuePurchased, TypeItems typeItems, string idItem, int sellPrice, Currency currency, Sprite iconItems, GameObject iconItemObject, string nameItems, bool IsSale = false, int originPrice = 0, string description = "")
    {
        var m_Font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        // Restores full opacity in case a previous object icon left the image nearly transparent.
        UIIconItems.color = Color.white;
        for (int i = 0; i < listCreate.Count; i++)
        {
            listCreate[i].gameObject.SetActive(false);
        }
        // A non-empty description selects the toy board, otherwise the normal board is used. The
        // active board decides which tweens InitEffect and CloseTheDetailShop run, so it must be
        // set before InitEffect.
        if (description.Length > 0)
        {
            UIToyDescription.text = description;
            UIToyDescription.font = m_Font;
            BoardToys.gameObject.SetActive(true);
            BoardNormal.gameObject.SetActive(false);
        }
        else
        {
            BoardToys.gameObject.SetActive(false);
            BoardNormal.gameObject.SetActive(true);
        }
        InitEffect();
        // On sale, the original price is shown with UILine across it and the sell price beside it;
        // otherwise only UIOriginPrices shows, holding the sell price. The toy board shows the
        // sell price either way.
        if (IsSale)
        {
            UISellOriginPrice.gameObject.SetActive(true);
            UISellPrices.gameObject.SetActive(true);
            UIOriginPrices.gameObject.SetActive(false);
            UISellOriginPrice.text = originPrice.ToString();
            UISellOriginPrice.font = m_Font;
            UISellPrices.text = sellPrice.ToString();
            UISellPrices.font = m_Font;
            UIToyPrice.text = sellPrice.ToString();
            UIToyPrice.font = m_Font;
            UILine.fillAmount = 0;
            // Line width grows by 40 per digit. For example, an originPrice of 1500 has four
            // digits and gives a width of 160.
            UILine.rectTransform.sizeDelta = new Vector2(originPrice.ToString().Length * 40, UILine.rectTransform.sizeDelta.y);
        }
        else
        {
            UISellOriginPrice.gameObject.SetActive(false);
            UISellPrices.gameObject.SetActive(false);
            UIOriginPrices.gameObject.SetActive(true);
            UIOriginPrices.text = sellPrice.ToString();
            UIOriginPrices.font = m_Font;
            UIToyPrice.text = sellPrice.ToString();
            UIToyPrice.font = m_Font;
        }
        switch (currency)
        {
            case Currency.Coins:
                UIIconCurrency.sprite = UIIconCoin;
                UIToyIconCurrency.sprite = UIIconCoin;
                break;
            case Currency.Diamonds:
                UIIconCurrency.sprite = UIIconDiamonds;
                UIToyIconCurrency.sprite = UIIconDiamonds;
                break;
        }
        if (!object.ReferenceEquals(iconItemObject, null))
        {
            if (!listCreate.Contains(iconItemObject))
            {
                // A copy is parented under the icon, reset to unit scale at its center, and cached
                // in listCreate.
                GameObject create = Object.Instantiate(iconItemObject.gameObject) as GameObject;
                create.transform.SetParent(UIIconItems.transform);
                create.transform.localScale = Vector3.one;
                create.transform.localPosition = Vector3.zero;
                listCreate.Add(create);
            }
            else
            {
                GameObject finObject = listCreate.Find((GameObject items) => items.gameObject == iconItemObject);
                finObject.transform.SetParent(UIIconItems.transform);
                finObject.transform.localScale = Vector3.one;
                finObject.transform.localPosition = Vector3.zero;
                finObject.gameObject.SetActive(true);
            }
            // Leaves the base image nearly transparent so the object copy is seen instead of the
            // sprite.
            UIIconItems.color = new Color(1f, 1f, 1f, 0.0001f);
        }
        // Without a sprite, both icon images keep their previous sprites.
        if (!object.ReferenceEquals(iconItems, null))
        {
            UIIconItems.sprite = iconItems;
            UIToyIconItems.sprite = iconItems;
        }

        UINameItems.text = nameItems;
        // The normal-board name uses the ChaleOne font, unlike every other label set here.
        UINameItems.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        UIToyLableItems.text = nameItems;
        UIToyLableItems.font = m_Font;
        UIValueOnPurchased.text = valuePurchased.ToString();
        UIValueOnPurchased.font = m_Font;
        UIToyNumberPurchase.text = valuePurchased.ToString();
        UIToyNumberPurchase.font = m_Font;
        this.IdItem = idItem;
        this.typeItems = typeItems;
        this.Cost = sellPrice;
        this.currency = currency;
        // Runs after Cost and currency are stored, since it compares the balance against them.
        UpdateMoney();

        // Marks this dialog as the active one; closing or disabling hands that role back to
        // ShopManager.
        AppManager.mCurrentActiveDialog = this;
    }

    public void UpdateText()
    {
        UIStatusPurchased.text = Singleton<GameText>.Instance.TEXT_STATUS_PURCHASE;
        // The toy board shows the same status text with a trailing colon.
        UIToyStatusPurchase.text = string.Format("{0}:", Singleton<GameText>.Instance.TEXT_STATUS_PURCHASE);
        UIStatusPurchased.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        UIToyStatusPurchase.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateText();
    }

    /// <summary>
    /// Dos the buy object
    /// </summary>
    public void DoBuy()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // IsReadyToBuy comes from the last UpdateMoney call, so a balance changed elsewhere since
        // then is not seen here.
        if (!IsReadyToBuy)
        {
            switch (currency)
            {
                case Currency.Coins:
                    CloseTheDetailShop();
                    if (typeItems == TypeItems.Cats)
                    {
                        // Tags the coming coin warning with the purchase source; gift and toy
                        // purchases leave the source as it was.
                        MoreCoins.Instance.source = "PURCHASE_DOGS";
                    }
                    else if (typeItems == TypeItems.Clothes)
                    {
                        MoreCoins.Instance.source = "PURCHASE_CLOTHES";
                    }
                    // The scene name picks which coin shop the warning opens: the two simulation
                    // scenes use OpenShopTo.Coin, and any other scene uses the Match3 coin shop.
                    if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
                    {
                        ShopManager.Instance.WarnNotEnoughCoin("top", OpenShopTo.Coin);
                    }
                    else
                    {
                        ShopManager.Instance.WarnNotEnoughCoin("top", OpenShopTo.Match3Coin);
                    }
                    break;
                case Currency.Diamonds:
                    CloseTheDetailShop();
                    if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
                    {
                        ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Diamond);
                    }
                    else
                    {
                        ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
                    }
                    break;
            }
        }
        else
        {
            switch (currency)
            {
                case Currency.Coins:
                    // Cost is deducted before the handler runs. UpdateMoney then re-checks the
                    // lowered balance, so if a second purchase no longer fits, the prices turn
                    // red.
                    PlayerDataManager.Instance.Current.coin -= Cost;
                    break;
                case Currency.Diamonds:
                    PlayerDataManager.Instance.Current.diamond -= Cost;
                    break;
            }
            UpdateMoney();
            switch (typeItems)
            {
                case TypeItems.Cats:
                    DoBuyCatsItem();
                    break;
                case TypeItems.Gift:
                    // Gift purchases log a diamond-use event whichever currency was paid.
                    Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(Cost, "CHEST_SHOP", "NONE", UINameItems.text, "NONE");
                    DoBuyGiftItem();
                    break;
                case TypeItems.Toys:
                    DoBuyToys();
                    break;
                case TypeItems.Clothes:
                    DoBuyClothes();
                    break;
            }
        }
    }

    private void DoBuyClothes()
    {
        // Records the purchase under IdItem and shows the new owned count.
        ShopManager.Instance.AddPurchase(IdItem);
        UIValueOnPurchased.text = ShopManager.Instance.PurchasedValue(IdItem).ToString();
        switch (currency)
        {
            case Currency.Coins:
                Singleton<AnalyticManager>.Instance.SendReceiptCash(Cost, 0);
                break;
            case Currency.Diamonds:
                Singleton<AnalyticManager>.Instance.SendReceiptCash(0, Cost);
                break;
        }
        System.Text.StringBuilder analyticClothe_ID = new System.Text.StringBuilder();
        int index = -1;
        // The clothes identity used for the analytics key and the panel comes from
        // ShopManager.itemsClothes, not from IdItem.
        analyticClothe_ID.Append("Shop").Append(ShopManager.Instance.itemsClothes.mType).Append(".").Append(ShopManager.Instance.itemsClothes.mID);
        index = GameModel.Instance.analyticClothesID.IndexOf(analyticClothe_ID.ToString()) + 1;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        PanelItemBehaviour.Instance.returnClothToPanel(ShopManager.Instance.itemsClothes.mType, ShopManager.Instance.itemsClothes.mID, true);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();

        // Flies every image under the icon except the icon's own image, that is, the object copies
        // placed by Init.
        Image[] images = UIIconItems.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i].transform != UIIconItems.transform)
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.DoItemFadeFly(images[i].transform.position, images[i].sprite, images[i].transform.localScale, images[i].transform.localEulerAngles, 1.5f, FlyAndFade.Direction.Up, 2);
            }
        }

        Singleton<AchievementController>.Instance.AddCollectClothesAchivement();
        PlayerDataManager.Instance.Save();
        Singleton<SoundController>.Instance.playSound(36, false);
    }

    /// <summary>
    /// Dos the buy toys.
    /// </summary>
    private void DoBuyToys()
    {
        ShopManager.Instance.AddPurchase(IdItem);
        UIValueOnPurchased.text = ShopManager.Instance.PurchasedValue(IdItem).ToString();
        UIToyNumberPurchase.text = ShopManager.Instance.PurchasedValue(IdItem).ToString();
        // Toy purchases also raise numOfClothesHasBought.
        PlayerDataManager.Instance.Current.numOfClothesHasBought++;
        PanelItemBehaviour.Instance.UpdateBoughtItem(IdItem, 1);
        GameModel.AddNewItemToInventory(1);
        GameModel.addListEffectNotice(IdItem);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        PanelItemBehaviour.Instance.UpdareFeatureItems();
        Singleton<SoundController>.Instance.playSound(63, false);
        // Fly scale is localItemScale divided by 100 and then by 0.6; a value of 60 gives 1.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.DoItemFadeFly(UIToyIconItems.transform.position, UIToyIconItems.sprite, ShopManager.Instance.localItemScale / 100f / 0.6f, UIToyIconItems.transform.localEulerAngles, 0.8f, FlyAndFade.Direction.Up, 2);
        Singleton<AnalyticManager>.Instance.SetBuyOnToyShop(UINameItems.text);
    }

    /// <summary>
    /// Dos the buy gift item, call with TypeItems.Gift
    /// </summary>
    private void DoBuyGiftItem()
    {
        ShopManager.Instance.AddPurchase(IdItem);
        UIValueOnPurchased.text = ShopManager.Instance.PurchasedValue(IdItem).ToString();
        // Creates the chest list when it is missing, so the Add below has a target.
        if (PlayerDataManager.Instance.Current.listChestCanOpen == null)
        {
            PlayerDataManager.Instance.Current.listChestCanOpen = new List<ChestInfo>();
        }
        // IdItem must parse as an integer. It supplies both ChestInfo arguments and sets the coin
        // bonus to 20 times its value; for example, "3" gives 60.
        PlayerDataManager.Instance.Current.listChestCanOpen.Add(new ChestInfo(int.Parse(IdItem), int.Parse(IdItem)));
        PlayerDataManager.Instance.Current.listChestCanOpen[PlayerDataManager.Instance.Current.listChestCanOpen.Count - 1].coinBonus = int.Parse(IdItem) * 20;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        Singleton<SoundController>.Instance.playSound(63, false);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.DoItemFadeFly(UIIconItems.transform.position, UIIconItems.sprite, Vector3.one * 3, UIIconItems.transform.localEulerAngles, 0.8f, FlyAndFade.Direction.Up, 2);
        PlayerDataManager.Instance.Save();
    }

    /// <summary>
    /// Dos the buy cats item.
    /// </summary>
    private void DoBuyCatsItem()
    {
        ShopManager.Instance.AddPurchase(IdItem);
        UIValueOnPurchased.text = ShopManager.Instance.PurchasedValue(IdItem).ToString();
        // The dog is built from the displayed item name, so UINameItems must still hold the name
        // set by Init.
        DogProperties dog = new DogProperties(UINameItems.text);
        PanelItemBehaviour.Instance.returnCatToPanel(dog, false);
        PanelItemBehaviour.Instance.UpdareFeatureItems();
        GameModel.AddNewItemToInventory(1);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.DoItemFadeFly(UIIconItems.transform.position, UIIconItems.sprite, Vector3.one * 1.2f, UIIconItems.transform.localEulerAngles, 0.8f, FlyAndFade.Direction.Up, 2);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadDogBook();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        Singleton<SoundController>.Instance.playSound(63, false);
        Singleton<AnalyticManager>.Instance.SetBuyOnCatShop(UINameItems.text);
        Singleton<AnalyticManager>.Instance.SetCoinUseEvent(Cost, UINameItems.text, "DOGS", string.Empty);
    }

    public void CloseTheDetailShop()
    {
        // The back key and the close button can both call this; the flag keeps the closing tweens
        // from starting twice.
        if (IsShopClose)
            return;
        AppManager.mCurrentActiveDialog = ShopManager.Instance;
        IsShopClose = true;
        // Kills any running open tweens so they cannot fight the closing ones.
        UIFade.DOKill(false);
        UIDialogDetail.DOKill(false);
        if (BoardToys.gameObject.activeSelf)
        {
            BoardToys.DOKill(false);
            BoardToys.DOScale(Vector3.zero, Duration_Animation).SetEase(Ease.InBack).OnComplete(() =>
            {
                // The dialog is deactivated only once the scale-out tween completes.
                gameObject.SetActive(false);
            });
        }
        UIFade.DOFade(0, Duration_Animation);
        if (BoardNormal.gameObject.activeSelf)
        {
            UIDialogDetail.DOScale(Vector3.zero, Duration_Animation).SetEase(Ease.InBack).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
    public override void OnTouchBackKey()
    {
        base.OnTouchBackKey();
        CloseTheDetailShop();
    }
    protected override void OnDisable()
    {
        // Hands the active dialog back to ShopManager even when the object is disabled without
        // going through CloseTheDetailShop.
        AppManager.mCurrentActiveDialog = ShopManager.Instance;
    }

    public void UpdateMoney()
    {
        switch (currency)
        {
            case Currency.Coins:
                // An equal balance counts as affordable: 100 coins against a Cost of 100 sets
                // IsReadyToBuy to true, while 99 turns the prices red.
                if (PlayerDataManager.Instance.Current.coin < Cost)
                {
                    IsReadyToBuy = false;
                    UIOriginPrices.color = Color.red;
                    UISellPrices.color = Color.red;
                    UIToyPrice.color = Color.red;
                }
                else
                {
                    IsReadyToBuy = true;
                    UISellPrices.color = Color.white;
                    UIOriginPrices.color = Color.white;
                    UIToyPrice.color = Color.white;
                }
                break;
            case Currency.Diamonds:
                if (PlayerDataManager.Instance.Current.diamond < Cost)
                {
                    IsReadyToBuy = false;
                    UIOriginPrices.color = Color.red;
                    UISellPrices.color = Color.red;
                    UIToyPrice.color = Color.red;
                }
                else
                {
                    IsReadyToBuy = true;
                    UISellPrices.color = Color.white;
                    UIOriginPrices.color = Color.white;
                    UIToyPrice.color = Color.white;
                }
                break;
        }
    }
    #endregion
}
