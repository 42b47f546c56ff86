// Cloth shop tabs; the value is the index of the dressing room slot and panel.
public enum ShopType
{
    Hat,
    Face,
    Shirt,
    Wing
}
