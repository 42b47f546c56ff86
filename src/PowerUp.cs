// The match-3 power-ups. Values start at 1: (int)p - 1 indexes GameModel.powerUpShopConfig and the SHOP_POWER_UP_TITLE texts (Angel|Paw|Gallop).
public enum PowerUp
{
    /// <summary>
    /// CatAngel is 1, so it reads index 0 of powerUpShopConfig.
    /// </summary>
    CatAngel = 1,
    CatPow = 2,
    CatRun = 3
}
