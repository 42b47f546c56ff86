// One cloth of the dressing room shop (built from a ShopItemProperty by ClothShopPanelLoader).
public class ClothShopItem
{
    public string mID;
    public string mName;
    public string mType;
    public int mCost;
    public string mCurrency;
    public ShopItemRare mRate;
    public int mWingType;
    public int mUnlockLevel;
    public FeaturedType mFeaturedType;
    public bool isFeaturedItem;
    public bool Featured;
    public Available available;
    public int mIndex;

    // The player has this cloth in the inventory.
    public bool IsOwned
    {
        get
        {
            DictionaryOfStringAndInt owned;
            int count;
            PlayerData data = PlayerDataManager.Instance.Current;
            return data.cloths != null && data.cloths.TryGetValue(mType, out owned) && owned.TryGetValue(mID, out count) && count > 0;
        }
    }
}
