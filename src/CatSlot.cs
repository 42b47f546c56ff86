/*
 * One buyable dog entry in the shop: CatShop calls Init with a loaded Image and a slot type, and a
 * click on the buy button opens the shop's detail view for that dog, priced in coins.
 */
using UnityEngine;
using  UnityEngine.UI;
using SmartLocalization;
public class CatSlot : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private Button buy = null;
    
    [SerializeField]
    private Text price = null;
    [UnityEngine.SerializeField]
    private Image catIcon = null;

    [UnityEngine.SerializeField]
    private TypeCats typeCatSlot;

    protected int cost;
    protected bool IsReadyToBuy;
    private ShopItemProperty items;
    protected string catName;
    protected string catID;
    public enum TypeCats
    {
        common=1,
        rare=2,
        legend=3
    }
    /// <summary>
    /// The slot type picks a featured shop item by id. The shown cost is that item's Cost when its
    /// Rare is 1, 2 or 3, and 0 otherwise. The sprite's name becomes the display name and the Image
    /// object's name becomes the id sent on buy.
    /// </summary>
    public void Init(Image catAvatar,int price,TypeCats slot)
    {
        typeCatSlot = slot;
        catIcon.sprite = catAvatar.sprite;
        switch(typeCatSlot)
        {
            case TypeCats.common:
                items = GameModel.Instance.getFeaturedItemWithId("meow_common");
                break;
            case TypeCats.legend:
                items = GameModel.Instance.getFeaturedItemWithId("meow_legend");
                break;
            case TypeCats.rare:
                items = GameModel.Instance.getFeaturedItemWithId("meow_rare");
                break;
        }
        cost = 0;
        switch(items.Rare)
        {
            case 1:
                cost= items.Cost;
                break;
            case 2:
                cost = items.Cost;
                break;
            case 3:
                cost = items.Cost;
                break;
        }
        this.price.text = cost.ToString();
        catName = catAvatar.sprite.name;
        catID = catAvatar.name;
    }
    private void Start()
    {
        // The listener is added once, on Start, and only when a button is assigned.
        if(buy)
        {
            buy.onClick.AddListener(DoBuyItem);
        }
    }
    private void OnEnable()
    {
        price.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }
    private void DoBuyItem()
    {
        ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Cats,catID,cost,ShopDetails.Currency.Coins,catIcon.sprite,catName,false);
    }
}
