/*
 * Fills the gift box slots with prices from the featured shop config when the shop starts, and
 * refreshes its title text and font on each activation. Init scans the config for Box entries and
 * maps each entry's Rare 1, 2 and 3 to the Common, Rare and Legend gift types. It passes that
 * entry's cost and currency to the first slot of that type.
 */
using UnityEngine;

using  UnityEngine.UI;
public class GiftShop : MonoBehaviour
{

    public static GiftShop Instance;
    [Header("UI")]
    [SerializeField] private GiftSlot[] gitfSlots;
    /// <summary>
    /// Counts the assignments made by Init; the outer scan stops once the count reaches the number
    /// of slots.
    /// </summary>
    private int currentSlot;
    
    [SerializeField]
    private Text GiftShopTitle;
    void Start()
    {
        Instance = this;
        Init();
    }
    private void OnEnable()
    {
        UpdateLanguage();
    }
    void Init()
    {
        currentSlot = 0;
        var shopConfig = GameModel.Instance.featuredShopConfig;
        for (int i = 0; i < shopConfig.Length; i++)
        {
            if (shopConfig[i].FeaturedType == FeaturedType.Box && gitfSlots.Length > 0)
            {
                // A currency string of exactly "gold" selects Gold; any other value, including a
                // different letter case, selects Diamonds.
                EnumCurrency currency = (EnumCurrency)((shopConfig[i].Currency == "gold") ? EnumCurrency.Gold : EnumCurrency.Diamonds);
                for (int j = 0; j < gitfSlots.Length; j++)
                {
                    switch (shopConfig[i].Rare)
                    {
                        case 1:
                            if (gitfSlots[j].IsThisMyBox(GiftSlot.GiftType.Common))
                            {
                                gitfSlots[j].Init(shopConfig[i].Cost, currency);
                                // Setting j to the length ends the inner loop, so each config
                                // entry prices one slot at most.
                                j = gitfSlots.Length;
                                currentSlot++;
                            }
                            break;
                        case 2:
                            if (gitfSlots[j].IsThisMyBox(GiftSlot.GiftType.Rare))
                            {
                                gitfSlots[j].Init(shopConfig[i].Cost, currency);
                                j = gitfSlots.Length;
                                currentSlot++;
                            }
                            break;
                        case 3:
                            if (gitfSlots[j].IsThisMyBox(GiftSlot.GiftType.Legend))
                            {
                                gitfSlots[j].Init(shopConfig[i].Cost, currency);
                                j = gitfSlots.Length;
                                currentSlot++;
                            }
                            break;
                    }

                }
                if (currentSlot >= gitfSlots.Length)
                    break;
            }
        }
    }
    public void UpdateLanguage()
    {
        GiftShopTitle.text = Singleton<GameText>.Instance.GIFTSHOP_TITLE;
        GiftShopTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);

    }
}
