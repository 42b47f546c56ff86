// Which power-up a PowerUpShop section sells (index into the SHOP_POWER_UP_TITLE texts: Angel|Paw|Gallop).
public enum TypeOfPowerUps
{
    CatAngle,
    CatPaw,
    CatGallob
}
