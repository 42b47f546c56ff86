// The kind of item a chest reward gives.
public enum ItemRewardType
{
    Cloth,
    Powerup,
    Toy
}
