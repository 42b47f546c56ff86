/*
 * Runs a 1x1 gift locket on the board. Hits lower its HP and play the hit or unlock animation, and
 * at zero HP it collects its reward, leaves the board and flies along a curve to the gift icon
 * before destroying itself. The current State selects a handler from the actions table, which
 * Update calls every frame. NORMAL has no handler, so an idle locket does nothing per frame.
 */
using UnityEngine;
using System;

public class Locket11Behaviour : LocketBehaviour, IHitable, ICheckHit
{
	protected Locket11Behaviour.State state;

	public float DropSpeed;
	public float Acceleration;
	public float MaxSpeed;

	protected int mHP;
	protected TextMesh textMeshHP;

	protected System.Action[] actions;

	protected BoardLocketBehaviour BoardInstance;

	protected CurvePath curvePath;
	public float CatchOutSpeed;
	protected float timeCount;

	protected enum State
	{
		NORMAL,
		HIT,
		EXPLODE,
		CATCHOUT,
		DISCONNECT
	}

	protected virtual void createTextMeshHP()
	{
		// Relies on the prefab keeping the TextMesh at child path 0 > 0 > 1.
		textMeshHP = transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>();
		textMeshHP.fontSize = 60;
		updateTextMeshHP();
	}

	protected void updateTextMeshHP()
	{
		textMeshHP.text = mHP.ToString();
	}

	protected void disableTextMeshHP()
	{
		textMeshHP.gameObject.SetActive(false);
	}

	public override bool IsInNormalState()
	{
		// HIT also counts as normal; EXPLODE, CATCHOUT and DISCONNECT report false.
		return state == State.NORMAL || state == State.HIT;
	}

	/// <summary>
	/// Must run before the first Update, because Update indexes actions, which InitAction allocates
	/// here.
	/// </summary>
	public virtual void Init(int id, int hp, int col, int row, string skin)
	{
		base.Init();
		isBlock = true;
		InitAction();
		mID = id;
		mHP = hp;
		mCol = col;
		mRow = row;
		currentSkin = skin;
		BoardInstance = (BoardLocketBehaviour)BoardBehaviours.Instance;
		TrailRenderer gift = GetComponent<TrailRenderer>();
		gift.sortingLayerName = "candy";
		gift.sortingOrder = 101;
		// Uses gift material slot 0; the 2x2 and 3x3 lockets use slots 1 and 2.
		gift.materials = new Material[1]
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.giftMaterialList[0]
		};
		switchState(State.NORMAL);
		createTextMeshHP();
	}

	protected virtual void InitAction()
	{
		Array arrayState = Enum.GetValues(typeof(State));
		actions = new System.Action[arrayState.Length];
		foreach (State state in arrayState)
		{
			switch (state)
			{
				case State.HIT:
					actions[(int)state] = updateHitState;
					break;
				case State.EXPLODE:
					actions[(int)state] = updateExplodeState;
					break;
				case State.CATCHOUT:
					actions[(int)state] = updateCatchOutState;
					break;
			}
		}
	}

	/// <summary>
	/// The reward is collected and the cell emptied before catchout switches to CATCHOUT, so the
	/// board no longer holds the locket while it flies.
	/// </summary>
	protected virtual void free()
	{
		Singleton<SoundController>.Instance.playSound(SoundID.GIFT_COLLECT);
		BoardInstance.collectReward(mID);
		BoardInstance.setObjectInList(null, mCol, mRow);
		BoardInstance.removeLocketFromList(this);
		MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		catchout(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position);
	}

	public void hit()
	{
		// With hp 2, the first hit goes to 1 and HIT, the second to 0 and EXPLODE, and later hits
		// are ignored by this guard.
		if (mHP > 0)
		{
			mHP--;
			updateTextMeshHP();
			if (mHP <= 0)
			{
				Singleton<SoundController>.Instance.playSound(SoundID.GIFT_OPEN);
				switchState(State.EXPLODE);
			}
			else
			{
				Singleton<SoundController>.Instance.playSound(SoundID.HIT);
				// A hit while already in HIT does not restart the hit animation.
				if (state != State.HIT)
				{
					switchState(State.HIT);
				}
			}
		}
	}

	protected virtual void catchout(Vector3 des)
	{
		Singleton<SoundController>.Instance.playSound(SoundID.GIFT_CATCH);
		BoardInstance.locketCatchOutList.Add(gameObject);
		changeSortingOrder(102);
		curvePath = new CurvePath();
		curvePath.setPoint(transform.position, des);
		timeCount = 0f;
		switchState(State.CATCHOUT);
	}

	private void updateDropSpeed()
	{
		if (DropSpeed < MaxSpeed)
		{
			DropSpeed += Acceleration * Time.smoothDeltaTime;
		}
		else
		{
			DropSpeed = MaxSpeed;
		}
	}

	/// <summary>
	/// CATCHOUT and DISCONNECT only record the state and leave the animation unchanged.
	/// </summary>
	protected virtual void switchState(State newstate)
	{
		switch (newstate)
		{
			case State.NORMAL:
				setAnim("idle_lock");
				resetAnimation();
				break;
			case State.HIT:
				setAnim("idle_hit", false);
				resetAnimation();
				break;
			case State.EXPLODE:
				setAnim("idle_unclock", false);
				resetAnimation();
				disableTextMeshHP();
				break;
		}
		state = newstate;
	}

	private void Update()
	{
		if (actions[(int)state] != null)
		{
			actions[(int)state]();
		}
	}

	protected virtual void updateHitState()
	{
		if (IsEndOfAnimation())
		{
			switchState(State.NORMAL);
		}
	}

	protected virtual void updateExplodeState()
	{
		if (IsEndOfAnimation())
		{
			free();
		}
	}

	protected virtual void updateCatchOutState()
	{
		// timeCount is the curve parameter and reaches the end point at 1, while speed grows by
		// 0.5 per second. For example, at CatchOutSpeed 1 and 60 fps it advances about 0.017 per
		// frame.
		CatchOutSpeed += 0.5f * Time.smoothDeltaTime;
		timeCount += CatchOutSpeed * Time.smoothDeltaTime;
		transform.position = curvePath.CalculateBezierPoint(timeCount);
		if (timeCount >= 1f)
		{
			Singleton<SoundController>.Instance.playSound(SoundID.GIFT_REWARD);
			BoardInstance.updateRewardText();
			Destroy(gameObject);
		}
	}
}
