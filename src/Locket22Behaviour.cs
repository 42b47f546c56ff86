/*
 * Extends the gift locket to a 2x2 footprint. The anchor cell holds the locket, three
 * LocketPartBehaviour children fill the other cells, and a separately loaded fake locket carries
 * the animation and HP text. The overrides point state animations and end-of-animation checks at
 * that fake. free destroys the parts before the shared reward and catch-out path.
 */
using UnityEngine;
using System.Collections.Generic;

public class Locket22Behaviour : Locket11Behaviour
{
	protected SpineAnimationBehaviour locketFake;
	protected List<LocketPartBehaviour> locketParts;

	protected Vector3 catchoutScale = new Vector3(0.5f, 0.5f, 0.5f);

	protected override void createTextMeshHP()
	{
		// Reads the HP text from the fake's hierarchy and uses a larger font than the 1x1 locket.
		textMeshHP = locketFake.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>();
		textMeshHP.fontSize = 130;
		updateTextMeshHP();
	}

	protected virtual void createlocketFake()
	{
		// locketFake is assigned before switchState, because this class's switchState animates the
		// fake.
		var locketFakeGo = Instantiate(Resources.Load("prefabs/puzzle/fakelocket22")) as GameObject;
		locketFake = locketFakeGo.GetComponent<SpineAnimationBehaviour>();
		locketFake.Init();
		locketFakeGo.transform.SetParent(transform);
		setlocketFakePosition(locketFakeGo.transform);
		switchState(State.NORMAL);
	}

	protected virtual void setlocketFakePosition(Transform fake)
	{
		Vector3 fakeLocPos = Vector3.zero;
		// Shifts half a tile on each axis; tiles 0.8 wide and 0.8 high give (0.4, 0.4).
		fakeLocPos.x += BoardInstance.boardTileW / 2;
		fakeLocPos.y += BoardInstance.boardTileH / 2;
		fake.localPosition = fakeLocPos;
	}

	protected virtual void createlocketParts(int col, int row)
	{
		// The anchor cell belongs to the locket itself, and parts take col+1 and row-1; anchor
		// (3,5) adds (4,5), (3,4) and (4,4).
		locketParts = new List<LocketPartBehaviour>();
		createPart(col + 1, row);
		createPart(col, row - 1);
		createPart(col + 1, row - 1);
	}

	protected void createPart(int col, int row)
	{
		var partGo = Instantiate(Resources.Load("prefabs/puzzle/locketpart")) as GameObject;
		partGo.transform.SetParent(transform);
		// Each part sits at the parent's origin but is registered in the board grid at its own
		// cell.
		partGo.transform.localPosition = Vector3.zero;
		LocketPartBehaviour partBeh = partGo.GetComponent<LocketPartBehaviour>();
		partBeh.isBlock = true;
		partBeh.Init(col, row);
		BoardInstance.setObjectInList(partGo, col, row);
		locketParts.Add(partBeh);
	}

	protected void clearlocketParts()
	{
		for (int i = 0; i < locketParts.Count; i++)
		{
			Destroy(locketParts[i].gameObject);
		}
		locketParts.Clear();
	}

	protected void clearlocketFake()
	{
		Destroy(locketFake.gameObject);
		locketFake = null;
	}

	protected virtual void clearMain()
	{
		BoardInstance.collectReward(mID);
		BoardInstance.setObjectInList(null, mCol, mRow);
		BoardInstance.removeLocketFromList(this);
		MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		catchout(MonoSingleton<GameInstanceBehaviour>.Instance.gift2Transform.position);
	}

	/// <summary>
	/// The collect sound plays here, so clearMain stays silent, and parts are destroyed before the
	/// catch-out starts.
	/// </summary>
	protected override void free()
	{
		Singleton<SoundController>.Instance.playSound(SoundID.GIFT_COLLECT);
		clearlocketParts();
		clearMain();
	}

	/// <summary>
	/// Raises the fake's sorting order instead of this object's.
	/// </summary>
	protected override void catchout(Vector3 des)
	{
		Singleton<SoundController>.Instance.playSound(SoundID.GIFT_CATCH);
		locketFake.changeSortingOrder(102);
		BoardInstance.locketCatchOutList.Add(gameObject);
		curvePath = new CurvePath();
		curvePath.setPoint(transform.position, des);
		timeCount = 0;
		switchState(State.CATCHOUT);
	}

	protected override void switchState(Locket11Behaviour.State newstate)
	{
		switch (newstate)
		{
			case Locket11Behaviour.State.NORMAL:
				locketFake.setAnim("idle_lock");
				locketFake.resetAnimation();
				break;
			case Locket11Behaviour.State.HIT:
				locketFake.setAnim("idle_hit", false);
				locketFake.resetAnimation();
				break;
			case Locket11Behaviour.State.EXPLODE:
				locketFake.setAnim("idle_unclock", false);
				locketFake.resetAnimation();
				disableTextMeshHP();
				break;
		}
		state = newstate;
	}

	/// <summary>
	/// Does not call base.Init, and the trail is read from child 0 rather than this object. Order
	/// matters: the fake must exist before the parts and the text, because createTextMeshHP reads
	/// from locketFake.
	/// </summary>
	public override void Init(int id, int hp, int col, int row, string skin)
	{
		InitAction();
		isBlock = true;
		BoardInstance = (BoardLocketBehaviour)BoardBehaviours.Instance;
		mID = id;
		mHP = hp;
		mCol = col;
		mRow = row;
		currentSkin = skin;
		var gift = transform.GetChild(0).GetComponent<TrailRenderer>();
		gift.sortingLayerName = "candy";
		gift.sortingOrder = 101;
		gift.materials = new Material[1] { MonoSingleton<GameInstanceBehaviour>.Instance.giftMaterialList[1] };
		createlocketFake();
		createlocketParts(mCol, mRow);
		createTextMeshHP();
	}

	/// <summary>
	/// Waits on the fake's animation, not this object's.
	/// </summary>
	protected override void updateHitState()
	{
		if (locketFake.IsEndOfAnimation())
		{
			switchState(Locket11Behaviour.State.NORMAL);
		}
	}

	protected override void updateExplodeState()
	{
		if (locketFake.IsEndOfAnimation())
		{
			free();
		}
	}

	protected override void updateCatchOutState()
	{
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
