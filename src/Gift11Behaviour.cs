/*
 * Turns the falling piece into a gift that is collected when it reaches the bottom of its column.
 * Reaching the end calls the overridden free, which collects the reward, clears the cell and
 * removes the gift from the board's gift list. It then starts a curved flight toward the game's
 * gift target in the added CATCHOUT state. The gift uses its own fall, idle and landing clips with
 * matching skins, plus a separate clip for the first landing after generation. BoardInstance is
 * cast to BoardGiftBehaviour wherever gift-specific calls are needed.
 */
using System;
using UnityEngine;

public class Gift11Behaviour : DropBehaviour
{
	private CurvePath curvePath;

	private float timeCount;

	/// <summary>
	/// InitGen sets this, so only the first landing after spawning uses the _landing_first clip and
	/// skin.
	/// </summary>
	private bool isFirstLanding;

	/// <summary>
	/// Replaces destruction with collection, so the object stays alive until its catch-out flight
	/// ends.
	/// </summary>
	protected override void free()
	{
		BoardGiftBehaviour boardGiftBehaviour = (BoardGiftBehaviour)BoardInstance;
		boardGiftBehaviour.collectReward(mID);
		boardGiftBehaviour.setObjectInList(null, mCol, mRow);
		boardGiftBehaviour.removeGiftFromList(this);
		MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		catchOut(MonoSingleton<GameInstanceBehaviour>.Instance.gift1Transform.position);
	}

	/// <summary>
	/// Does not call the base version. Each handled state sets a clip and a skin named from
	/// currentSkin plus a suffix, and other states only change the state value.
	/// </summary>
	protected override void switchState(State newstate)
	{
		switch (newstate)
		{
		case State.GEN:
			setAnim("gift_fall", true);
			setSkin(currentSkin + "_fall", false);
			resetAnimation(true);
			break;
		case State.NORMAL:
			setAnim("gift_idle", true);
			setSkin(currentSkin + "_idle", false);
			resetAnimation(true);
			break;
		case State.MOVEDOWN:
			setAnim("gift_fall", true);
			setSkin(currentSkin + "_fall", false);
			resetAnimation(true);
			break;
		case State.LANDING:
			if (isFirstLanding)
			{
				setAnim("gift_landing_first");
				setSkin(currentSkin + "_landing_first", false);
				isFirstLanding = false;
			}
			else
			{
				setAnim("gift_landing");
				setSkin(currentSkin + "_landing", false);
			}
			resetAnimation(true);
			break;
		}
		state = newstate;
	}

	/// <summary>
	/// Adds the object to giftCatchOutList and raises its sorting order before the curve starts at
	/// t=0.
	/// </summary>
	private void catchOut(Vector3 des)
	{
		SoundController.Instance.playSound(27, false);
		BoardGiftBehaviour boardGiftBehaviour = (BoardGiftBehaviour)BoardInstance;
		boardGiftBehaviour.giftCatchOutList.Add(base.gameObject);
		changeSortingOrder(102);
		curvePath = new CurvePath();
		curvePath.setPoint(base.transform.position, des);
		timeCount = 0f;
		switchState(State.CATCHOUT);
	}

	/// <summary>
	/// Same table as the base version, plus a CATCHOUT handler.
	/// </summary>
	protected override void InitAction()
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
			case State.CATCHOUT:
				actions[(int)item] = updateCatchOutState;
				break;
			}
		}
	}

	protected override void Init(int id, int col, int row, string skin)
	{
		if (!isInited)
		{
			base.Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
			// Runs only on first initialisation. The trail draws on the candy layer at order 101,
			// just below the sorting order 102 that catchOut sets on the gift itself.
			TrailRenderer component = GetComponent<TrailRenderer>();
			component.sortingLayerName = "candy";
			component.sortingOrder = 101;
			component.materials = new Material[1]
			{
				MonoSingleton<GameInstanceBehaviour>.Instance.giftMaterialList[0]
			};
		}
		isCollectable = true;
		mID = id;
		mCol = col;
		mRow = row;
		currentSkin = skin;
		speed = downSpeed;
	}

	public override void InitGen(int id, int col, int row, string skin, Vector3 position)
	{
		Init(id, col, row, skin);
		mDestinationPosition = position;
		isFirstLanding = true;
		switchState(State.GEN);
	}

	/// <summary>
	/// CatchOutSpeed grows by 0.5 per second and is a field, so the increase persists on this
	/// instance. Elapsed t is about s0·T + 0.25·T², so with CatchOutSpeed 1 the flight takes about
	/// 0.83 s. The position is set before the check, so the last frame can use t slightly above 1.
	/// </summary>
	protected virtual void updateCatchOutState()
	{
		CatchOutSpeed += 0.5f * Time.smoothDeltaTime;
		timeCount += CatchOutSpeed * Time.smoothDeltaTime;
		base.transform.position = curvePath.CalculateBezierPoint(timeCount);
		if (timeCount >= 1f)
		{
			UpdateMission(mID);
			SoundController.Instance.playSound(25, false);
			BoardInstance.updateRewardText();
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void UpdateMission(int mId)
	{
	}
}
