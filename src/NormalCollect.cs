/*
 * Parallel lists: CollectNum[i] is the count for CollectID[i].
 */
using System.Collections.Generic;

public class NormalCollect
{
	public List<int> CollectID;

	public List<int> CollectNum;
}
