/// <summary>
/// Three vertical placements for a tutorial box: bottom, middle or top.
/// </summary>
public enum TutorialBoxPosition
{
    Bot,
    Mid,
    Top
}
