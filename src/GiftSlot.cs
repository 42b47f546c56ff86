/*
 * A gift box slot whose type is set in the inspector. GiftShop matches it with IsThisMyBox and
 * prices it with Init(cost, currency). A buy click opens the shop detail view with a fixed item id
 * and the localized box name for that type.
 */
using UnityEngine;
using  UnityEngine.UI;
public class GiftSlot : MonoBehaviour
{
    #region UI
    [Header("UI")]
    [SerializeField]
    private Button buy = null;

    [SerializeField]
    private Text price = null;

    [SerializeField]
    private GiftType giftType;

    [SerializeField]
    private Image GitfIcon = null;

    [SerializeField]
    private EnumCurrency currency;

    #endregion

    public enum GiftType
    {
        Common = 0,
        Rare,
        Legend
    }
    public GiftType GiftTypes
    {
        get
        {
            return giftType;
        }
    }
    public int Cost { get; protected set; }
    public bool IsReadyToBuy { get; protected set; }
    /// <summary>
    /// Hooks BuyTheBox to the buy button; it is called from Init(cost, currency), not by a Unity
    /// event.
    /// </summary>
    public void Init()
    {
        if (buy)
        {
            buy.onClick.AddListener(BuyTheBox);
        }
    }
    private void OnEnable()
    {
        price.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

    }
    public bool IsThisMyBox(GiftSlot.GiftType gift)
    {
        // Compares against the inspector-set type only.
        return gift.Equals(GiftTypes);
    }
    /// <summary>
    /// Currency defaults to Gold when the caller passes none.
    /// </summary>
    public void Init(int cost, EnumCurrency currency = EnumCurrency.Gold)
    {
        this.price.text = cost.ToString();
        this.Cost = cost;
        this.currency = currency;
        Init();
    }

    private void BuyTheBox()
    {
        // Gold maps to Coins in the detail view, and any other currency maps to Diamond.
        switch (GiftTypes)
        {
            case GiftType.Common:
                ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Gift,"3",Cost,currency == EnumCurrency.Gold?ShopDetails.Currency.Coins:ShopDetails.Currency.Diamond,GitfIcon.sprite,Singleton<GameText>.Instance.TEXT_COMMON_BOX);
                break;
            case GiftType.Legend:
                ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Gift,"5",Cost,currency == EnumCurrency.Gold?ShopDetails.Currency.Coins:ShopDetails.Currency.Diamond, GitfIcon.sprite,Singleton<GameText>.Instance.TEXT_LENGEDARY_BOX);
                break;
            case GiftType.Rare:
                ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Gift,"4",Cost,currency == EnumCurrency.Gold ? ShopDetails.Currency.Coins : ShopDetails.Currency.Diamond, GitfIcon.sprite, Singleton<GameText>.Instance.TEXT_RARE_BOX);
                break;
        }
    }
}
