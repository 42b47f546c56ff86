/// <summary>
/// Holds only the number of cupcakes the level requires.
/// </summary>
public class CupcakeCollect
{
	public int CollectNum;
}
