/// <summary>
/// Match-3 level modes by goal (same values as EGameMode).
/// </summary>
public static class GameMode
{
    public const int COLLECT_COOKIES = EGameMode.BAKING;
}
