using System;

// One item of the shop configs (clothes by type, and the featured shop: dogs, gift boxes, toys), read from the config data.
[Serializable]
public class ShopItemProperty
{
    public string Id;
    public string Name;
    public string Type;
    public int Cost;
    public string Currency;   // "gold" or "diamond"
    public int Rare;          // ShopItemRare
    public int UnlockLevel;
    public bool Featured;
    public bool IsFeaturedItem;
    public FeaturedType FeaturedType;
    public int WingType;
    public Available Available;
}
