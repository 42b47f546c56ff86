/*
 * Item_Slot fills one shop row from an ItemProperties record. Init shows either the price or the
 * required level, depending on the current player level. It loads the item prefab from Resources
 * and sizes it with SetImage, which stores the resulting scale. It also takes the prefab's sprite
 * as the row icon. The buy button calls BuyingTheItem, which marks the item as seen, picks a
 * description and display name, and passes them with that stored scale to ShopManager.
 * ItemProperties is the read-only data each row is built from.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Slot : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private Text UI_Cost;
    [SerializeField]
    private Text UI_Level;
    [SerializeField]
    private Image UI_Icon_Item;
    [SerializeField]
    private Image UI_Notice;
    [SerializeField]
    private Image UI_Icon_Cost;
    [SerializeField]
    private Button UI_Buy;

    /// <summary>
    /// Set only by Init, so ItemId and BuyingTheItem must not run before Init.
    /// </summary>
    protected ItemProperties item;
    public string ItemId
    {
        get
        {
            return item.ID;
        }
    }

    /// <summary>
    /// Cleared when the player's level is below the item level.
    /// </summary>
    protected bool IsReadyToBuy;

    /// <summary>
    /// pathItem is a Resources path to a prefab whose root or children carry Renderers, so SetImage
    /// can measure them.
    /// </summary>
    public void Init(ItemProperties item, string pathItem)
    {
        IsReadyToBuy = true;
        this.item = item;

        UI_Cost.text = item.Cost.ToString();
        UI_Level.text = "Lv." + item.Level.ToString();
        UI_Level.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        UI_Cost.font = FontManager.Instance.GetFont(FontType.PoesenOne);
        // An item is unlocked when the player level is equal to or above its level, for example
        // player 5 and item 5 or 3. In that case the cost and its icon are shown; otherwise only
        // the level label is shown.
        if (PlayerDataManager.Instance.Current.Level >= item.Level)
        {
            UI_Icon_Cost.gameObject.SetActive(true);
            UI_Cost.gameObject.SetActive(true);
            UI_Level.gameObject.SetActive(false);
        }
        else
        {
            UI_Icon_Cost.gameObject.SetActive(false);
            UI_Cost.gameObject.SetActive(false);
            UI_Level.gameObject.SetActive(true);
            IsReadyToBuy = false;
        }


        // The prefab copy is parented under the icon image, scaled to 80, hidden, and then
        // normalised by SetImage.
        var itemInstantiate = Instantiate(Resources.Load<GameObject>(pathItem)) as GameObject;
        itemInstantiate.transform.SetParent(UI_Icon_Item.transform);
        itemInstantiate.transform.localScale = Vector3.zero;
        itemInstantiate.transform.localPosition = Vector3.zero;
        itemInstantiate.transform.localScale = Vector3.one * 100 * 0.8f;
        itemInstantiate.SetActive(false);
        SetImage(itemInstantiate, 2, 2);
        // If the prefab has no SpriteRenderer, the exception is swallowed and itemIcon keeps its
        // previous value, which is null on the first Init.
        try
        {
            itemIcon = itemInstantiate.GetComponent<SpriteRenderer>().sprite;
        }
        catch
        {
        }

        UI_Icon_Item.sprite = itemIcon;

        // For a locked item the notice is left in whatever state it already had. For an unlocked
        // item it shows until the item key is in listShopItemChecked.
        if (item.Level <= PlayerDataManager.Instance.Current.Level)
        {
            // The key joins the type name and the item name, so type Toy and name "Ball" give
            // "ToyBall". BuyingTheItem uses the same format.
            if (!PlayerDataManager.Instance.Current.listShopItemChecked.Contains(item.ItemType.ToString() + item.Name))
            {
                UI_Notice.enabled = true;
            }
            else
            {
                UI_Notice.enabled = false;
            }
        }
        UI_Buy.onClick.AddListener(BuyingTheItem);
    }

    /// <summary>
    /// Rescales go so that its largest renderer extent becomes maxSize. maxWingSize is accepted but
    /// not read.
    /// </summary>
    public void SetImage(GameObject go, float maxSize = 2, float maxWingSize = 2)
    {
        // Starting at 1 means small renderers are not enlarged. With extents of 0.5 the divisor
        // stays 1 and the scale is multiplied by 2.
        float tempMaxSize = 1;

        Renderer componentRender;
        // With two or more children, every child is measured and the root is skipped. With zero or
        // one child, only the root's own Renderer is measured.
        if (go.transform.childCount > 1)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                componentRender = go.transform.GetChild(i).GetComponent<Renderer>();
                if (tempMaxSize < componentRender.bounds.size.x)
                {
                    tempMaxSize = componentRender.bounds.size.x;
                }
                if (tempMaxSize < componentRender.bounds.size.y)
                {
                    tempMaxSize = componentRender.bounds.size.y;
                }
            }
        }
        else
        {
            componentRender = go.transform.GetComponent<Renderer>();
            if (tempMaxSize < componentRender.bounds.size.x)
            {
                tempMaxSize = componentRender.bounds.size.x;
            }

            if (tempMaxSize < componentRender.bounds.size.y)
            {
                tempMaxSize = componentRender.bounds.size.y;
            }
        }

        // Example: the scale is 80 and the largest extent is 4. Then radio is 2/4 = 0.5, and the
        // scale becomes 40.
        var radio = maxSize / tempMaxSize;
        go.transform.localScale = go.transform.localScale * radio;
        // Kept so that BuyingTheItem can pass it to ShopManager.
        localScaleItem = go.transform.localScale;
    }

    protected Sprite itemIcon;

    protected Vector3 localScaleItem;



    /// <summary>
    /// Does not check IsReadyToBuy.
    /// </summary>
    public void BuyingTheItem()
    {
        // The first press marks the item as seen and hides its notice. Later presses change
        // nothing here.
        if (!PlayerDataManager.Instance.Current.listShopItemChecked.Contains(item.ItemType.ToString() + item.Name))
        {
            PlayerDataManager.Instance.Current.listShopItemChecked.Add(item.ItemType.ToString() + item.Name);
            UI_Notice.enabled = false;
        }

        ShopManager.Instance.localItemScale = localScaleItem;

        string toyDescription = string.Empty;
        // An ID not listed here leaves the description empty.
        switch (item.ID)
        {
            case "chili":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_CHILI;
                break;
            case "BigPotion":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_BIGPOTION;
                break;
            case "MachineMouse":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_MACHINEMOUSE;
                break;
            case "ExoticPotion":
                toyDescription = Singleton<GameText>.Instance.TEXT_LOVE_CHOCOLATE_DESC;
                break;
            case "SpringPotion":
                toyDescription = Singleton<GameText>.Instance.TEXT_SPRING_CUPCAKE_DESC;
                break;
            case "DogPotion":
                toyDescription = Singleton<GameText>.Instance.TEXT_BONE_DESC;
                break;
            case "musicBox":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_MUSICBOX;
                break;
            case "BeachBall":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_BEACHBALL;
                break;
            case "Candy":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_CANDY;
                break;
            case "Firework":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_FIREWORK;
                break;
            case "Trampoline":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_TRAMPOLINE;
                break;
            case "BallMachine":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_BALLMACHINE;
                break;
            case "SpringBoard":
                toyDescription = Singleton<GameText>.Instance.TEXT_DES_TOY_SPRINGBOARD;
                break;


            default:
                break;
        }

        string name = string.Empty;
        try
        {
            // Looks up the key "ShopFeatured." plus the ID. If the lookup throws or returns empty,
            // the name falls back to item.Name.
            name = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopFeatured." + item.ID);
        }
        catch
        {
            name = item.Name;
        }

        if (string.IsNullOrEmpty(name))
        {
            name = item.Name;
        }


        ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Toys, item.ID, item.Cost, ShopDetails.Currency.Coins, UI_Icon_Item.sprite, name, false, 0, toyDescription);
    }

    /// <summary>
    /// Adds one of toy id to the player's counts and moves id to the front of toyList. Existing
    /// entries go from [a, id, b] with count 2 to [id, a, b] with count 3. A new id gets a count of
    /// 1.
    /// </summary>
    private void AddToy(string id)
    {
        if (PlayerDataManager.Instance.Current.toys.ContainsKey(id))
        {
            PlayerDataManager.Instance.Current.toys[id]++;
            if (PlayerDataManager.Instance.Current.toyList.Count > 0)
            {
                // Walking backwards lets RemoveAt drop every copy of id without skipping an entry.
                for (int i = PlayerDataManager.Instance.Current.toyList.Count - 1; i >= 0; i--)
                {
                    var temp = PlayerDataManager.Instance.Current.toyList[i];
                    if (temp == id)
                    {
                        PlayerDataManager.Instance.Current.toyList.RemoveAt(i);
                    }
                }
                PlayerDataManager.Instance.Current.toyList.Insert(0, id);
            }
            else
            {
                PlayerDataManager.Instance.Current.toyList.Insert(0, id);
            }
        }
        else
        {
            PlayerDataManager.Instance.Current.toys[id] = 1;
            PlayerDataManager.Instance.Current.toyList.Insert(0, id);
        }
    }
}

/// <summary>
/// Values are set only through the constructor. Note that name comes before id in its arguments.
/// The type defaults to Toy and the currency to Gold.
/// </summary>
[System.Serializable]
public class ItemProperties
{


    protected string id;

    protected string name;
    protected int cost;

    protected int level;

    protected EnumCurrency currency;
    protected FeaturedType itemType;

    public ItemProperties(string name, string id, int cost, int level, FeaturedType itemType = FeaturedType.Toy, EnumCurrency currency = EnumCurrency.Gold)
    {
        this.id = id;
        this.name = name;
        this.cost = cost;
        this.level = level;
        this.currency = currency;
        this.itemType = itemType;
    }

    public int Cost
    {
        get
        {
            return cost;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
    }

    public EnumCurrency Currency
    {
        get
        {
            return currency;
        }
    }

    public FeaturedType ItemType
    {
        get
        {
            return itemType;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    public string ID
    {
        get
        {
            return id;
        }
    }
}
