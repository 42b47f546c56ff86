/*
 * A shop entry for one ClothShopItem. Init places its image and sets the owned-or-price display.
 * Selected toggles the frame, and clicks go through the loader to select the cloth and try it on.
 * The price follows the player's level: below the cloth's unlock level it costs diamonds, from
 * diamondCostByLevel plus a rarity surcharge, otherwise it costs the item's coin price.
 */
using UnityEngine;
using UnityEngine.UI;

// One cloth in a dressing room shop panel (prefab clothslot_<rarity>): its picture, price or "owned" mark.
// Tapping it selects it and tries it on the dog.
public class ClothShopSlot : MonoBehaviour
{
    public ClothShopItem mChild;
    public Transform imageHolder;
    public GameObject selectedFrame;
    public GameObject ownedTag;
    public GameObject priceTag;
    public Text txtPrice;
    public Image imgCurrency;

    private ClothShopPanelLoader loader;
    private bool selected;

    public bool Selected
    {
        get { return selected; }
        set
        {
            selected = value;
            selectedFrame.SetActive(value);
        }
    }

    public void Init(ClothShopItem item, GameObject image, ClothShopPanelLoader panelLoader)
    {
        mChild = item;
        loader = panelLoader;
        if (image != null)
        {
            image.transform.SetParent(imageHolder);
            image.transform.localPosition = Vector3.zero;
            image.transform.localScale = Vector3.one;
        }
        UpdateOwned();
    }

    // In the inventory, or already worn by the dog in the dressing room.
    public bool IsOwned()
    {
        if (mChild.IsOwned)
        {
            return true;
        }
        DressingRoomBehaviour room = DressingRoomBehaviour.Instance;
        // A cloth the current dog already wore when it entered the dressing room also counts as
        // owned.
        return room != null && room.currentDog != null && room.GetOldClothByType(mChild.mType) == mChild.mID;
    }

    public void UpdateOwned()
    {
        bool owned = IsOwned();
        ownedTag.SetActive(owned);
        priceTag.SetActive(!owned);
        // When owned, the price text and currency are left as they were.
        if (owned)
        {
            return;
        }
        bool useDiamond = PlayerDataManager.Instance.Current.Level < mChild.mUnlockLevel;
        // For example, unlock level 5, player level 3 and rarity value 3 give
        // diamondCostByLevel[5] + 20; rarity 1 adds nothing. mUnlockLevel must index into
        // diamondCostByLevel.
        int cost = useDiamond ? GameModel.Instance.diamondCostByLevel[mChild.mUnlockLevel] + ((int)mChild.mRate - 1) * 10 : mChild.mCost;
        txtPrice.text = cost.ToString();
        imgCurrency.sprite = useDiamond ? DressingRoomBehaviour.Instance.diamondSprite : DressingRoomBehaviour.Instance.coinSprite;
    }

    public void ShowItem()
    {
        loader.ShowItem(this);
    }

    public void OnClick()
    {
        // Selection is set before the try-on.
        loader.SelectItem(this);
        ShowItem();
    }
}
