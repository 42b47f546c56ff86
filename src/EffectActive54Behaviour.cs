/*
 * Variant of the EffectActive53Behaviour sphere used by EffectFusion54Behaviour. It has the same
 * flight, trail setup and arrival sequence, but plays the explode animation, always sets power 4
 * on the target and returns to its own pool.
 */
using UnityEngine;

public class EffectActive54Behaviour:EffectActive53Behaviour
{
	public EffectActive54Behaviour()
	{
	}

	public override void Awake ()
	{
		Init();
		materialArray = new Material[1];
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = "effect";
		trail.sortingOrder = -1;
	}

	public override void InitNew(CandyBehaviour candy,int col,int row)
	{
		if(!isInited)
		{
			Init();
			materialArray = new Material[1];
			trail = GetComponent<TrailRenderer>();
			trail.sortingLayerName = "effect";
			trail.sortingOrder = -1;
		}
		mDestination = candy.transform.localPosition;
		mTargetCol = col;
		mTargetRow = row;
		materialArray[0] = GameInstanceBehaviour.Instance.materialList[candy.mID];
		trail.materials = materialArray;
		isFinishMove = false;
		mTargetCandy = candy;
		resetAnimation(false);
		// The animation name is the explode prefix plus the candy's current skin.
		setAnim("5_active_explode_" + candy.currentSkin,true,0f);
	}

	protected override void Update ()
	{
		if(!isFinishMove)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition,mDestination,sphereMoveSpeed * Time.smoothDeltaTime);
			
			if(transform.localPosition == mDestination)
			{
				Singleton<SoundController>.Instance.playSound(36);
				// Unlike EffectActive53Behaviour, the collect branch here leaves isfish unchanged
				// after generateCandyCollect.
				if(GameModel.Instance.currentMode == GameMode.COLLECT_COOKIES){
					Transform desTran = BoardBehaviours.Instance.GetDestinatonCollectTransform(mTargetCandy.getCandyID());
					if(desTran != null){
						BoardBehaviours.Instance.generateCandyCollect(mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow,mTargetCandy.isfish,desTran);
					}
				}else{
					if(mTargetCandy.isfish){
						BoardBehaviours.Instance.generateCandyFish(mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow);
						mTargetCandy.isfish = false;
					}
				}
				// A fixed power of 4 replaces the base class's random 2 or 3.
				mTargetCandy.setPowerCandy(4);
				mTargetCandy.setComboParam();
				createReplaceEffect(mTargetCandy.mCol,mTargetCandy.mRow);
				// isFinishMove lets the fusion count this sphere as arrived; the sphere stays
				// alive and hidden until it is returned to the pool.
				isFinishMove = true;
				setAlpha(0f);
			}
		}
	}

	public override void returnToPool ()
	{
		// Because this is virtual, the fusion's cleanup loop, which goes through an
		// EffectActive53Behaviour list, still sends this object to the 54 pool.
		EffectController.Instance.returnEffectActive54ToPool(this);
	}
}
