/// <summary>
/// A board piece that a match next to it, a special candy or a power-up hits.
/// </summary>
public interface IHitable
{
    void hit();
}
