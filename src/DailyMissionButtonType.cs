// Whether a daily mission row shows its action button (Play, Buy, Like ...); None for missions with nothing to do but wait.
public enum DailyMissionButtonType
{
    None,
    Action
}
