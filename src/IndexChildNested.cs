/// <summary>
/// Child index inside a dialog part: the text under a title or a button.
/// </summary>
public enum IndexChildNested
{
    INDEX_TITLESTROKE
}
