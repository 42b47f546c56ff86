/*
 * Pairs a goal ID with how many of it must be collected.
 */
using UnityEngine;

public class CollectPiece
{
	public int CollectID;

	public int CollectNum;

	public CollectPiece(int id, int num)
	{
		this.CollectID = id;
		this.CollectNum = num;
	}
}
