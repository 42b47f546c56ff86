// Where a cloth can be had: everywhere, or only as a match-3 reward (hidden in the shop unless worn).
public enum Available
{
    All,
    MathThreeOnly
}
