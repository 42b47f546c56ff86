/*
 * Filler cell of a multi-cell locket: it passes hits to the parent locket and always reports
 * normal.
 */
using UnityEngine;

public class LocketPartBehaviour : BoardObject, IHitable, ICheckHit
{
	public void hit()
	{
		transform.parent.GetComponent<Locket11Behaviour>().hit();
	}
	public void Init(int col, int row)
	{
		mCol = col;
		mRow = row;
	}

	public override bool IsInNormalState()
	{
		return true;
	}
}
