/*
 * Moves a collectable piece through its board lifecycle as a state machine. InitAction fills one
 * Update handler per State, and Update runs the handler for the current state each frame unless
 * the game is paused. Moves to a new cell through down or cross first update the board's object
 * list, then slide the transform to the target, and arrival leads to LANDING or NORMAL.
 * getRowCandyCanMoveDown finds the next empty cell below, skipping holes. When only holes lie
 * below down to the last row, free clears the cell and destroys the object. Subclasses override
 * switchState, InitAction, Init, InitGen and free.
 */
using System;
using UnityEngine;

public class DropBehaviour : BoardObject, ICrossable, IDownable, ISwapable, ICheckEnd
{
	protected enum State
	{
		FLYING,
		GEN,
		NORMAL,
		MOVEDOWN,
		LANDING,
		CROSS,
		SWAP,
		CATCHOUT,
		DISCONNECT
	}

	protected State state;

	public float flyingSpeed;

	public float swapSpeed;

	public float downMax;

	public float downSpeed;

	public float downAceleration;

	public float crossSpeed;

	public float CatchOutSpeed;

	protected Vector3 mDestinationPosition;

	/// <summary>
	/// Indexed by (int)State. States without a handler (here CATCHOUT and DISCONNECT) hold null,
	/// and Update does nothing for them.
	/// </summary>
	protected Action[] actions;

	protected BoardBehaviours BoardInstance;

	/// <summary>
	/// Current fall speed. Init sets it to downSpeed, and it is reset to downSpeed whenever a
	/// generation or fall ends.
	/// </summary>
	protected float speed;

	private float timecount;

	private float visibleliney;

	/// <summary>
	/// Holds the last result of getRowCandyCanMoveDown: a row index, -1 when the cell below is
	/// occupied, or -2 when only holes lie below.
	/// </summary>
	protected int tempRow;

	/// <summary>
	/// Updates the board list before moving, so the new cell is claimed immediately.
	/// updateCrossState handles the arrival.
	/// </summary>
	public virtual void cross(int col, int row, Vector3 crossposition)
	{
		BoardInstance.updateObjectInList(mCol, mRow, col, row);
		mCol = col;
		mRow = row;
		mDestinationPosition = crossposition;
		switchState(State.CROSS);
	}

	/// <summary>
	/// Frees the piece when nothing but holes separates it from the bottom edge of the board.
	/// </summary>
	public void checkEndRow()
	{
		tempRow = getRowCandyCanMoveDown();
		if (tempRow == -2)
		{
			free();
		}
	}

	/// <summary>
	/// Resets the animation, picks the clip for the new state, then reapplies currentSkin. SWAP,
	/// CATCHOUT and DISCONNECT get no clip.
	/// </summary>
	protected virtual void switchState(State newstate)
	{
		resetAnimation(true);
		switch (newstate)
		{
		case State.FLYING:
			setAnim("idle");
			break;
		case State.GEN:
			setAnim("idle");
			break;
		case State.NORMAL:
			setAnim("idle", true);
			break;
		case State.MOVEDOWN:
			setAnim("fall", true);
			break;
		case State.CROSS:
			setAnim("idle", true);
			break;
		case State.LANDING:
			setAnim("landing");
			break;
		}
		setSkin(currentSkin, false);
		state = newstate;
	}

	/// <summary>
	/// Unlike cross and down, this sets state directly without switchState and leaves the board
	/// list untouched, so the current animation keeps running.
	/// </summary>
	public void swap(int col, int row, Vector3 swapposition)
	{
		mCol = col;
		mRow = row;
		mDestinationPosition = swapposition;
		state = State.SWAP;
	}

	private void down(int col, int row, Vector3 downposition)
	{
		BoardInstance.updateObjectInList(mCol, mRow, col, row);
		mCol = col;
		mRow = row;
		mDestinationPosition = downposition;
		switchState(State.MOVEDOWN);
	}

	protected virtual void free()
	{
		BoardInstance.setObjectInList(null, mCol, mRow);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Adds acceleration each frame while below downMax. The last step can overshoot, and the next
	/// call clamps it. For example, with downMax 10, speed 9.9 and a step of 0.5, speed becomes
	/// 10.4 and then 10.
	/// </summary>
	protected void updateDownSpeed()
	{
		if (speed < downMax)
		{
			speed += downAceleration * Time.smoothDeltaTime;
		}
		else
		{
			speed = downMax;
		}
	}

	/// <summary>
	/// LANDING also counts as settled.
	/// </summary>
	public override bool IsInNormalState()
	{
		return state == State.NORMAL || state == State.LANDING;
	}

	protected virtual void InitAction()
	{
		Array values = Enum.GetValues(typeof(State));
		actions = new Action[values.Length];
		foreach (State item in values)
		{
			switch (item)
			{
			case State.FLYING:
				actions[(int)item] = updateFlyingState;
				break;
			case State.GEN:
				actions[(int)item] = updateGenState;
				break;
			case State.NORMAL:
				actions[(int)item] = updateNormalState;
				break;
			case State.MOVEDOWN:
				actions[(int)item] = updateMoveDownState;
				break;
			case State.LANDING:
				actions[(int)item] = updateLandingState;
				break;
			case State.CROSS:
				actions[(int)item] = updateCrossState;
				break;
			case State.SWAP:
				actions[(int)item] = updateSwapState;
				break;
			}
		}
	}

	/// <summary>
	/// The base setup, the action table and the board reference are set only once per object. Later
	/// calls only reset the board fields and speed.
	/// </summary>
	protected virtual void Init(int id, int col, int row, string skin)
	{
		if (!isInited)
		{
			base.Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
		}
		isCollectable = true;
		mID = id;
		mCol = col;
		mRow = row;
		currentSkin = skin;
		speed = downSpeed;
	}

	public virtual void InitGen(int id, int col, int row, string skin, Vector3 position)
	{
		Init(id, col, row, skin);
		mDestinationPosition = position;
		switchState(State.GEN);
	}

	private void Update()
	{
		if (!isPauseGame)
		{
			Action action = actions[(int)state];
			action?.Invoke();
		}
	}

	/// <summary>
	/// The piece is invisible while above visibleliney and visible below it. It moves at
	/// flyingSpeed toward the destination and switches to LANDING on arrival.
	/// </summary>
	protected virtual void updateFlyingState()
	{
		timecount -= Time.deltaTime;
		if (!(timecount > 0f))
		{
			if (base.transform.position.y > visibleliney)
			{
				setAlpha(0f);
			}
			else
			{
				setAlpha(1f);
			}
			if (base.transform.localPosition != mDestinationPosition)
			{
				base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, flyingSpeed * Time.smoothDeltaTime);
			}
			else
			{
				switchState(State.LANDING);
			}
		}
	}

	/// <summary>
	/// Walks down the column. Holes are skipped recursively, the first empty non-hole cell is
	/// returned, an occupied cell gives -1, and a hole in the last row gives -2. For example, with
	/// 9 rows, a piece in row 5, a hole in row 6 and an empty row 7, the result is 7.
	/// </summary>
	private int getAvailableRowBelow(int belowcol, int belowrow)
	{
		if (BoardInstance.IsBoardHaveHoleAtColRow(belowcol, belowrow))
		{
			if (belowrow >= BoardInstance.boardRow - 1)
			{
				return -2;
			}
			return getAvailableRowBelow(belowcol, belowrow + 1);
		}
		if (BoardInstance.IsCandyNullAtColRow(belowcol, belowrow))
		{
			return belowrow;
		}
		return -1;
	}

	/// <summary>
	/// A piece already in the last row gets -2.
	/// </summary>
	protected int getRowCandyCanMoveDown()
	{
		if (mRow == BoardInstance.boardRow - 1)
		{
			return -2;
		}
		return getAvailableRowBelow(mCol, mRow + 1);
	}

	/// <summary>
	/// updateNormalState runs every frame, so a non-blocking piece can start falling into a free
	/// cell below before it reaches its spawn position.
	/// </summary>
	protected void updateGenState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			updateDownSpeed();
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
		}
		else
		{
			speed = downSpeed;
			switchState(State.LANDING);
		}
		updateNormalState();
	}

	protected virtual void updateNormalState()
	{
		if (!isBlock)
		{
			tempRow = getRowCandyCanMoveDown();
			if (tempRow > -1)
			{
				down(mCol, tempRow, BoardInstance.getBoardPositionWithColRow(mCol, tempRow));
			}
		}
	}

	/// <summary>
	/// Speed is not reset between consecutive cells, so a long fall keeps accelerating up to
	/// downMax. On landing the method returns early, which skips the updateNormalState check for
	/// that frame.
	/// </summary>
	protected void updateMoveDownState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			updateDownSpeed();
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, speed * Time.smoothDeltaTime);
		}
		else
		{
			SoundController.Instance.playSound(4, false);
			tempRow = getRowCandyCanMoveDown();
			if (tempRow > -1)
			{
				down(mCol, tempRow, BoardInstance.getBoardPositionWithColRow(mCol, tempRow));
			}
			else
			{
				speed = downSpeed;
				switchState(State.LANDING);
				return;
			}
		}
		updateNormalState();
	}

	/// <summary>
	/// After the landing clip ends, the piece is freed if only holes lie below and otherwise
	/// settles to NORMAL. The trailing updateNormalState can still interrupt a landing with a new
	/// fall.
	/// </summary>
	protected virtual void updateLandingState()
	{
		if (IsEndOfAnimation())
		{
			tempRow = getRowCandyCanMoveDown();
			if (tempRow == -2)
			{
				free();
			}
			else
			{
				switchState(State.NORMAL);
			}
		}
		updateNormalState();
	}

	/// <summary>
	/// Slides at crossSpeed to the cross position. On arrival it plays the landing sound and either
	/// frees the piece or settles it.
	/// </summary>
	protected void updateCrossState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, crossSpeed * Time.smoothDeltaTime);
			return;
		}
		SoundController.Instance.playSound(4, false);
		tempRow = getRowCandyCanMoveDown();
		if (tempRow == -2)
		{
			free();
		}
		else
		{
			switchState(State.NORMAL);
		}
	}

	/// <summary>
	/// Returns to NORMAL on arrival, and any further fall is left to updateNormalState.
	/// </summary>
	protected void updateSwapState()
	{
		if (base.transform.localPosition != mDestinationPosition)
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, mDestinationPosition, swapSpeed * Time.smoothDeltaTime);
		}
		else
		{
			switchState(State.NORMAL);
		}
	}
}
