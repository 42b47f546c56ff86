/// <summary>
/// A board piece that only special candies and power-ups hit (rock).
/// </summary>
public interface ISpecialHitable
{
    void SpecialHit();
}
