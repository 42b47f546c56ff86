// The currency a featured shop item costs ("gold" or "diamond" in the shop config).
public enum EnumCurrency
{
    Gold,
    Diamonds
}
