/// <summary>
/// Match-3 level modes (GameModel.currentMode).
/// </summary>
public static class EGameMode
{
    /// <summary>
    /// Each mode aliases a GameConsts id, so the "mode" field of map data must use those same
    /// values.
    /// </summary>
    public const int FISH = GameConsts.DEFAULT_MODE_FEED_TYPE_ID;
    public const int GIFT = GameConsts.DEFAULT_MODE_GIFT_TYPE_ID;
    public const int LOCKET = GameConsts.DEFAULT_MODE_LOCKET_TYPE_ID;
    public const int BAKING = GameConsts.DEFAULT_MODE_BAKING_TYPE_ID;
}
