/*
 * Builds the 3x3 version of the layered gift locket. It loads its own fake prefab, offsets it by a
 * full tile, creates eight parts, uses gift material slot 2 and flies to gift3Transform.
 * Everything else follows Locket22Behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class Locket33Behaviour : Locket22Behaviour
{
	protected override void createTextMeshHP()
	{
		textMeshHP = locketFake.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>();
		textMeshHP.fontSize = 160;
		updateTextMeshHP();
	}

	protected override void setlocketFakePosition(Transform fake)
	{
		Vector3 fakeLocPos = Vector3.zero;
		// Offsets one full tile on each axis, twice the 2x2 offset, so tiles 0.8 wide and high
		// give (0.8, 0.8).
		fakeLocPos.x += BoardInstance.boardTileW;
		fakeLocPos.y += BoardInstance.boardTileH;
		fake.localPosition = fakeLocPos;
	}

	protected override void createlocketParts(int col, int row)
	{
		// Fills every cell of the 3x3 block except the anchor. Columns col to col+2 and rows row
		// down to row-2 give eight parts.
		locketParts = new List<LocketPartBehaviour>();
		createPart(col + 1, row);
		createPart(col + 2, row);
		createPart(col, row - 1);
		createPart(col + 1, row - 1);
		createPart(col + 2, row - 1);
		createPart(col, row - 2);
		createPart(col + 1, row - 2);
		createPart(col + 2, row - 2);
	}

	protected override void createlocketFake()
	{
		// Only the prefab path differs from the 2x2 version.
		var locketFakeGo = Instantiate(Resources.Load("prefabs/puzzle/fakelocket33")) as GameObject;
		locketFake = locketFakeGo.GetComponent<SpineAnimationBehaviour>();
		locketFake.Init();
		locketFakeGo.transform.SetParent(transform);
		setlocketFakePosition(locketFakeGo.transform);
		switchState(State.NORMAL);
	}

	protected override void clearMain()
	{
		BoardInstance.collectReward(mID);
		BoardInstance.setObjectInList(null, mCol, mRow);
		BoardInstance.removeLocketFromList(this);
		MonoSingleton<GameInstanceBehaviour>.Instance.switchToRunState();
		catchout(MonoSingleton<GameInstanceBehaviour>.Instance.gift3Transform.position);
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

	public override void Init(int id, int hp, int col, int row, string skin)
	{
		// Uses the same order as the 2x2 Init: the fake comes before the parts and the text,
		// because createTextMeshHP reads the fake.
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
		gift.materials = new Material[1] { MonoSingleton<GameInstanceBehaviour>.Instance.giftMaterialList[2] };
		createlocketFake();
		createlocketParts(mCol, mRow);
		createTextMeshHP();
		// Runs after setup and replaces the 0.5 default from Locket22Behaviour with 0.3.
		catchoutScale = new Vector3(0.3f, 0.3f, 0.3f);
	}
}
