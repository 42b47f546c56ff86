/*
 * Moves a line-clear effect toward a destination at rising speed, and asks the board to check a
 * hit at each queued cell it passes. The Init variants pick the animation, the mirroring or
 * rotation, and a Direction. Update moves the effect, runs that direction's checker from the
 * actions table, and frees the effect on arrival.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EffectLineBehaviour : EffectBehaviour
{
	private enum Direction
	{
		LEFT,
		TOP,
		RIGHT,
		DOWN
	}
	private Direction direction;

	/// <summary>
	/// Cells must be queued in travel order, because each checker looks only at the head and
	/// removes at most one entry per frame.
	/// </summary>
	private List<EffectLineParam> hitList = new List<EffectLineParam>();

	private float lineMoveAccleration = 30;
	private float lineMoveMax = 20;
	/// <summary>
	/// Starts at 0 for each use and grows by lineMoveAccleration per second up to lineMoveMax; with
	/// 30 and 20 it caps after about 0.67 s.
	/// </summary>
	private float lineMoveSpeed;

	private Vector3 mDestination;
	private bool isFinishHitList;
	protected BoardBehaviours BoardInstance;

	private System.Action[] actions;

	/// <summary>
	/// Expects a non-empty hitList. It compares local position with the stored position, and
	/// isFinishHitList is set once the queue empties so Update stops calling.
	/// </summary>
	private void checkLeftHitList()
	{
		EffectLineParam param = hitList[0];
		if (transform.localPosition.x < param.mPosition.x)
		{
			checkObjectHit(param.mCol, param.mRow);
			hitList.RemoveAt(0);
		}

		if (hitList.Count == 0)
			isFinishHitList = true;
	}

	private void checkTopHitList()
	{
		EffectLineParam param = hitList[0];
		if (transform.localPosition.y > param.mPosition.y)
		{
			checkObjectHit(param.mCol, param.mRow);
			hitList.RemoveAt(0);
		}

		if (hitList.Count == 0)
			isFinishHitList = true;
	}

	private void checkRightHitList()
	{
		EffectLineParam param = hitList[0];
		if (transform.localPosition.x > param.mPosition.x)
		{
			checkObjectHit(param.mCol, param.mRow);
			hitList.RemoveAt(0);
		}

		if (hitList.Count == 0)
			isFinishHitList = true;
	}

	private void checkBotHitList()
	{
		EffectLineParam param = hitList[0];
		if (transform.localPosition.y < param.mPosition.y)
		{
			checkObjectHit(param.mCol, param.mRow);
			hitList.RemoveAt(0);
		}

		if (hitList.Count == 0)
			isFinishHitList = true;
	}

	private void checkObjectHit(int col, int row)
	{
		BoardInstance.checkHit(col, row);
	}

	public void addHitList(EffectLineParam param)
	{
		hitList.Add(param);
	}

	/// <summary>
	/// Unlike the base free, this does not clear event actions. It empties the hit queue and undoes
	/// the rotation and mirroring set by the Init variants.
	/// </summary>
	protected override void free()
	{
		hitList.Clear();
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		transform.localScale = mOriginalScale;
		EffectController.Instance.returnEffectLineToPool(this);
	}

	void InitAction()
	{
		// Builds one checker delegate per Direction, indexed by the enum's int value, so Update
		// can dispatch without a switch.
		Array arrayDirection = Enum.GetValues(typeof(Direction));
		actions = new System.Action[arrayDirection.Length];
		foreach (Direction direction in arrayDirection)
		{
			switch (direction)
			{
				case Direction.LEFT:
					actions[(int)direction] = checkLeftHitList;
					break;
				case Direction.TOP:
					actions[(int)direction] = checkTopHitList;
					break;
				case Direction.RIGHT:
					actions[(int)direction] = checkRightHitList;
					break;
				case Direction.DOWN:
					actions[(int)direction] = checkBotHitList;
					break;
			}
		}
	}

	public override void Awake()
	{
		Init();
		InitAction();
		mOriginalScale = transform.localScale;
		BoardInstance = BoardBehaviours.Instance;
	}

	/// <summary>
	/// Repeats the Awake setup only when Init has not run yet; the 1.3 scale relies on free
	/// restoring the original scale.
	/// </summary>
	private void InitNew(string anim)
    {
		if (!isInited)
        {
			Init();
			InitAction();
			mOriginalScale = transform.localScale;
			BoardInstance = BoardBehaviours.Instance;
		}
        lineMoveSpeed = 0f;
		transform.localScale *= 1.3f;
		isFinishHitList = false;
		resetAnimation(false);
		setAnim(anim, true);
	}

	public void InitEffectLineRight(int col, int row, Vector3 des)
	{
		InitNew("4activ_horizon");
		Vector3 scale = transform.localScale;
		// Negating x mirrors the horizontal art so it faces right.
		scale.x = -scale.x;
		transform.localScale = scale;
		mDestination = des;
		direction = Direction.RIGHT;
	}

	public void InitEffectLineLeft(int col, int row, Vector3 des)
	{
		InitNew("4activ_horizon");
		mDestination = des;
		direction = Direction.LEFT;
	}

	public void InitEffectLineDown(int col, int row, Vector3 des)
	{
		InitNew("4activ_vetical");
		mDestination = des;
		direction = Direction.DOWN;
	}

	public void InitEffectLineTop(int col, int row, Vector3 des)
	{
		InitNew("4activ_vetical");
		// The vertical art is turned 180° to point up.
		transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		mDestination = des;
		direction = Direction.TOP;
	}

	protected override void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, mDestination, lineMoveSpeed * Time.smoothDeltaTime);
		if (lineMoveSpeed < lineMoveMax)
		{
			lineMoveSpeed += lineMoveAccleration * Time.smoothDeltaTime;

		}
		else
		{
			lineMoveSpeed = lineMoveMax;
		}

		// Once the queue is empty, hit checks stop but movement goes on to the destination.
		if (!isFinishHitList)
		{
			actions[(int)direction]();
		}

		// Exact equality works here because MoveTowards returns the target itself once it is
		// within one step.
		if (transform.position == mDestination)
		{
			free();
		}
	}
}
