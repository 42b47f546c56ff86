/*
 * Declares the shared base for board pieces: the grid id and column/row, flags for blocking,
 * collecting and touch, an optional ice cube link, and virtual state queries that return false
 * unless a subclass overrides them. BlockerBehaviour adds no members.
 */
using UnityEngine;

public class BoardObject : SpineAnimationBehaviour {

	public int mID = 0;
	public int mCol = 0;
	public int mRow = 0;
	public string currentSkin;

	public bool isBlock = false;
	public bool isCollectable = false;
    protected bool isPauseGame = false;

	public bool isTouchable = true;

	public IceCubeBehaviour iceCube = null;

	public virtual void collect()
    {
	}

	public virtual bool IsInNormalState()
    {
		return false;
	}

    public virtual bool IsInWaitExplodeState()
    {
        return false;
    }
}

public class BlockerBehaviour : BoardObject
{
}
