/// <summary>
/// Holds cream's goal total, its initial spawn count and its spawn rate.
/// </summary>
public class CreamCollect
{
	public int CollectNum;

	public int SpawnNum;

	public int SpawnRate;
}
