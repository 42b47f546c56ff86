/// <summary>
/// Match-3 level modes by goal (same values as EGameMode).
/// </summary>
public static class GameMode
{
    public const int COLLECT_FISH = EGameMode.FISH;
    public const int COLLECT_GIFTS = EGameMode.GIFT;
    public const int COLLECT_LOCKETS = EGameMode.LOCKET;
    public const int COLLECT_COOKIES = EGameMode.BAKING;
}
