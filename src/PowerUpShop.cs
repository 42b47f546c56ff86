/*
 * Panel that sells one power-up type for diamonds in three tiers, Normal, A and B, each with its
 * own price, amount and icon. OnEnable fills every label with localized text and the configured
 * numbers each time the panel appears. Each buy button compares the player's diamonds with the
 * tier price. If there are too few, it warns and points to the diamond shop. Otherwise it calls
 * OnBuySuccess, which credits the matching stock, logs analytics, plays a fly effect, deducts the
 * diamonds and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PowerUpShop : MonoBehaviour {

    [Header("Config")]
    public Text UILableShop;
    public Text UIDescription;
	[Space]
    public TypeOfPowerUps PowerUps;

    [Header("Normal")]
    public Text UIPrice_Normal;
    public Image UIIconSale_Normal;
    [Range(0,100)]
    public float SalePriceNormal = 0;
    public float OriginPrice_Normal;
    public Text UIValue_Normal;
    /// <summary>
    /// Number of units this tier adds to the stock.
    /// </summary>
    public int ValueToAdd_SaleNormal = 1;

    [Header("Sale_A")]
    public Text UIPrice_Sale_A;
    public Image UIIconSale_A;
    [Range(0, 100)]
    public float SalePriceSale_A = 0;
    public float OriginPrice_A;
    public Text UIValue_Sale_A;
    public Text UILabelSalePercent_A;

    public int ValueToAdd_SaleA = 1;

    [Header("Sale_B")]
    public Text UIPRice_Sale_B;
    public Image UIIconSale_B;
    [Range(0, 100)]
    public float SalePriceSale_B = 0;
    public float OriginPrice_B;
    public Text UIValue_Sale_B;
    public Text UILabelSalePercent_B;
    public int ValueToAdd_SaleB = 1;

    private void OnEnable() {

        var chaleOne = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        var poesenOne = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

        switch (PowerUps)
        {
            case TypeOfPowerUps.CatAngle:
                // The title and description keys each hold entries separated by '|': index 0 is
                // the angel, 1 the paw and 2 the gallop. The localized strings must keep that
                // order and have at least three parts, or the indexing throws.
                UILableShop.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[0]);
                UILableShop.font = chaleOne;
                UIDescription.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_1").Split('|')[0]);
                UIDescription.font = poesenOne;
                break;

            case TypeOfPowerUps.CatGallob:
                UILableShop.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[2]);
                UILableShop.font = chaleOne;

                UIDescription.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_1").Split('|')[2]);
                UIDescription.font = poesenOne;
                break;

            case TypeOfPowerUps.CatPaw:
                UILableShop.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[1]);
                UILableShop.font = chaleOne;

                UIDescription.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_1").Split('|')[1]);
                UIDescription.font = poesenOne;
                break;
        }

        // Amount labels read "x" followed by the count; for example, a ValueToAdd_SaleA of 5 shows
        // x5.
        UIValue_Normal.text = string.Format("x{0}", ValueToAdd_SaleNormal);
        UIValue_Normal.font = poesenOne;

        UIValue_Sale_A.text = string.Format("x{0}", ValueToAdd_SaleA);
        UIValue_Sale_A.font = poesenOne;

        UIValue_Sale_B.text = string.Format("x{0}", ValueToAdd_SaleB);
        UIValue_Sale_B.font = poesenOne;

        UILabelSalePercent_A.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_2"));
        UILabelSalePercent_A.font = poesenOne;

        UILabelSalePercent_B.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_3"));
        UILabelSalePercent_B.font = poesenOne;

		// Each tier's label shows its OriginPrice.
		UIPrice_Sale_A.text = OriginPrice_A.ToString();
        UIPrice_Sale_A.font = poesenOne;

		UIPRice_Sale_B.text = OriginPrice_B.ToString();
        UIPRice_Sale_B.font = poesenOne;

		UIPrice_Normal.text = OriginPrice_Normal.ToString();
        UIPrice_Normal.font = poesenOne;
    }

    public void DoBuySmaller()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        // A purchase needs at least the tier price in diamonds; otherwise only the warning appears
        // and nothing changes.
        if (PlayerDataManager.Instance.Current.diamond >= OriginPrice_Normal)
        {
            OnBuySuccess((int)OriginPrice_Normal, ValueToAdd_SaleNormal, UIIconSale_Normal);
        }
        else
        {
            ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
        }
    }

    public void DoBuyMedium()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        
        if (PlayerDataManager.Instance.Current.diamond >= OriginPrice_A)
        {
            OnBuySuccess((int)OriginPrice_A, ValueToAdd_SaleA, UIIconSale_A);
        }
        else
        {
            ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
        }
    }

    public void DoBuyBigger()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        
        if (PlayerDataManager.Instance.Current.diamond >= OriginPrice_B)
        {
            OnBuySuccess((int)OriginPrice_B, ValueToAdd_SaleB, UIIconSale_B);
        }
        else
        {
            ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
        }
    }

    void OnBuySuccess(int price, int valueAdd, Image icon)
    {
        // Each type credits its own stock: angel to powerupdestroy, paw to powerupbreak and gallop
        // to powerupclear. These are the same fields the angel, paw and gallop buttons read and
        // spend.
        switch (PowerUps)
        {
            case TypeOfPowerUps.CatAngle :
                Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price,
                    "POWER_UPS",
                    "NONE",
                    "DOG_ANGEL",
                    "DOG_ANGEL");
                PlayerDataManager.Instance.Current.powerupdestroy += valueAdd;
                break;

            case TypeOfPowerUps.CatPaw :
                Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price,
                    "POWER_UPS",
                    "NONE",
                    "DOG_PAW",
                    "DOG_PAW");
                PlayerDataManager.Instance.Current.powerupbreak += valueAdd;
                break;

            case TypeOfPowerUps.CatGallob:
                Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price,
                    "POWER_UPS",
                    "NONE",
                    "DOG_GALLOP",
                    "DOG_GALLOP");
                PlayerDataManager.Instance.Current.powerupclear += valueAdd;
                break;
        }

        // The fly effect starts at the bought tier's icon position and rotation, and uses the
        // Normal icon's sprite for every tier.
        MonoSingleton<GameInstanceBehaviour>.Instance.DoItemFadeFly(
            icon.transform.position,
            UIIconSale_Normal.sprite,
            Vector3.one * 1.5f,
            icon.transform.localEulerAngles,
            1.5f,
            FlyAndFade.Direction.Up,
            2
        );

        MonoSingleton<GameInstanceBehaviour>.Instance.UpdateQuality();

        // Diamonds are deducted after the stock is credited, and the single Save at the end stores
        // both changes.
        PlayerDataManager.Instance.Current.diamond -= price;
        MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond();

        PlayerDataManager.Instance.Save();
    }
}
