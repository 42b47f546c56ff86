/// <summary>
/// A board piece that is hit by matches on the tiles around it (the board checks around a match).
/// </summary>
public interface ICheckHit
{
}
