/// <summary>
/// Holds a collect count and spawn rate for one goal type.
/// </summary>
public class CookieCollect
{
	public int CollectNum;

	public int SpawnRate;
}
