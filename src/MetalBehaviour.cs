/*
 * Blocking board cell that only records its id and cell and always reports a normal state.
 */
using UnityEngine;

public class MetalBehaviour : BoardObject
{
	public void Init(int id, int col, int row)
	{
		isInited = true;
		isBlock = true;
		mID = id;
		mCol = col;
		mRow = row;
	}

	public override bool IsInNormalState()
	{
		return true;
	}
}
