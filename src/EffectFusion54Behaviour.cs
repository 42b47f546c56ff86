/*
 * Same flow as EffectFusion53Behaviour, but with the 5_GodCat_explode animation,
 * EffectActive54Behaviour spheres that give targets power 4, and its own pool.
 */
using UnityEngine;

public class EffectFusion54Behaviour:EffectFusion53Behaviour
{
	public EffectFusion54Behaviour()
	{
	}

	public override void Awake ()
	{	
		Init();
		InitAction();
		BoardInstance = BoardBehaviours.Instance;
		mFusionAnim = "5_GodCat_explode";
		timedelay = 0.1f;
	}
	
	public override void InitNew(int id,int col,int row)
	{
		// Repeats Awake's setup when isInited is false.
		if(!isInited)
		{
			Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
			mFusionAnim = "5_GodCat_explode";
			timedelay = 0.1f;
		}
		mID = id;
		mCol = col;
		mRow = row;
		isEffectFinishMove = false;
		HaveSetAlpha = false;
		switchState(State.APPEAR);
	}

	protected override void free ()
	{
		EffectController.Instance.returnEffectFusion54ToPool(this);
	}

	protected override void createEffectSphere(CandyBehaviour candy,int sourcecol,int sourcerow,int targetcol,int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive54Behaviour beh = EffectController.Instance.retrieveEffectActive54FromPool();
		beh.transform.SetParent(BoardInstance.transform);
		beh.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		beh.gameObject.SetActive(true);
		beh.InitNew(candy,targetcol,targetrow);
		// Stored in the inherited effectList, so explodeProcess explodes this sphere and
		// returnToPool sends it to the 54 pool.
		effectList.Add(beh);
	}
}
