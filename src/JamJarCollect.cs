/*
 * Holds the jam jar goal total, the jars on the board and the wave lists.
 */
using System.Collections.Generic;

public class JamJarCollect
{
	public int CollectNum;

	public int InBoardJamCount;

	public List<List<int>> Waves;
}
