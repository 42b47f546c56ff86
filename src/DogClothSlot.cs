// The places a dog wears clothes on; same order as ShopType and the dressing room slots.
public enum DogClothSlot
{
    Hat,
    Face,
    Shirt,
    Wing
}
