/// <summary>
/// A board piece that is collected when it reaches the bottom row (gifts, drops).
/// </summary>
public interface ICheckEnd
{
    void checkEndRow();
}
