/*
 * Shows one discounted clothing item. InitItem picks coin or diamond pricing, applies the sale
 * percent and builds an icon object. DoBuy opens the shop detail view with the sale price and the
 * full cost.
 */
using UnityEngine;
using UnityEngine.UI;
public class SaleOFFItems : MonoBehaviour
{
    [Header("Setting")]
    public Text UIPrice;
    public Image UIIconCurrency;
    public Image UIIconItems;
    [Header("Sprite")]
    #region Sprite
    public  Sprite UISpriteCoin;
    public  Sprite UISpriteDiamonds;
    #endregion

    private ClothShopItem items;
    protected int cost;
    protected int valueSale;
    private bool IsCoin;
    protected GameObject IconList;
    protected Vector3 localScaleItem;
    public void InitItem(ClothShopItem item, int percenSale)
    {
        // The previous generated icon is destroyed so that repeated InitItem calls do not stack
        // icons under UIIconItems.
        if (IconList != null)
            Destroy(IconList);
        items = item;

        // Items unlocked above the player's level are priced in diamonds: the per-level table
        // value plus 10 for each rate step above 1. Example: table 50 with mRate 3 gives 50 + 20 =
        // 70.
        if (item.mUnlockLevel > PlayerDataManager.Instance.Current.Level)
        {
            cost = GameModel.Instance.diamondCostByLevel[item.mUnlockLevel] + (((int)item.mRate - 1) * 10);
            UIIconCurrency.sprite = UISpriteDiamonds;
            IsCoin = false;
        }
        else
        {
            cost = item.mCost;
            UIIconCurrency.sprite = UISpriteCoin;
            IsCoin = true;
        }

        // Integer division rounds the discount down, so the price rounds up: cost 70 at 25% is 70
        // - 1750/100 = 70 - 17 = 53.
        valueSale = cost - ((percenSale * cost) /100);

        GameObject ItemsPrefab = Singleton<LoadSpriteFromSpriteHelper>.Instance.GenerateImage(items.mID, items.mType,200,250);
        if (ItemsPrefab != null)
        {
            UIIconItems.sprite = null;
            ItemsPrefab.transform.SetParent(UIIconItems.transform);
            ItemsPrefab.transform.localScale = Vector3.one;
            ItemsPrefab.transform.localPosition = Vector3.zero;
            IconList = ItemsPrefab;

        }


        UIPrice.text = valueSale.ToString();
    }
    public void DoBuy()
    {
        ShopManager.Instance.itemsClothes = items;
        string text = string.Empty;

        try
        {
            // Falls back to mName when the localization lookup throws or returns an empty string.
            text = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format("Shop{0}.{1}", items.mType, items.mID));
        }
        catch
        {
            text = items.mName;
        }

        if (string.IsNullOrEmpty(text))
        {
            text = items.mName;
        }
         ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Clothes, items.mID, valueSale, (IsCoin) ? ShopDetails.Currency.Coins : ShopDetails.Currency.Diamond, IconList, text, true,cost);
    }
    /// <summary>
    /// Scales go so its largest x or y bounds size becomes maxSize. With more than one child, every
    /// child's Renderer is measured; otherwise the object's own Renderer is used. The floor of 1
    /// caps the scale factor at maxSize. Example: largest size 4 with maxSize 2 gives a scale of
    /// 0.5.
    /// </summary>
    public void SetImage(GameObject go, float maxSize = 2f, float maxWingSize = 2f)
    {
        float maxDim = 1f;
        Renderer r;
        if (go.transform.childCount > 1)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                r = go.transform.GetChild(i).GetComponent<Renderer>();
                if (maxDim < r.bounds.size.x)
                    maxDim = r.bounds.size.x;
                if (maxDim < r.bounds.size.y)
                    maxDim = r.bounds.size.y;
            }
        }
        else
        {
            r = go.transform.GetComponent<Renderer>();
            if (maxDim < r.bounds.size.x)
                maxDim = r.bounds.size.x;
            if (maxDim < r.bounds.size.y)
                maxDim = r.bounds.size.y;

        }
        float scale = maxSize / maxDim;

        go.transform.localScale *=scale;
        localScaleItem = go.transform.localScale;
    }
    private void OnEnable()
    {
        UIPrice.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }
}
