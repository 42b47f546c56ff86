// Rarity of a shop item (ShopItemProperty.Rare 1..3); the lower-case name picks the cloth slot prefab clothslot_<rarity>.
public enum ShopItemRare
{
    Common = 1,
    Rare = 2,
    Legend = 3
}
