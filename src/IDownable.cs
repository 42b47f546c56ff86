/// <summary>
/// A board piece that falls down into the holes below it.
/// </summary>
public interface IDownable
{
}
