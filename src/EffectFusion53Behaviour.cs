/*
 * Fusion variant that converts every candy of the fusion's mID into a power candy using
 * EffectActive53Behaviour spheres, then explodes them one at a time. apply starts castProcess,
 * which fires the spheres and records them in effectList. updateDisappearState waits for the outro
 * and for every sphere to arrive, then starts explodeProcess. explodeProcess explodes each
 * still-valid target 0.5 s apart, pools the spheres and frees the fusion. Both coroutines share
 * tempEffectIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectFusion53Behaviour:EffectFusion55Behaviour
{
	protected int tempIndex;
	protected bool isEffectFinishMove;
	protected List <EffectActive53Behaviour> effectList = new List <EffectActive53Behaviour>();
	protected bool HaveSetAlpha;
	private int tempEffectIndex;
	public EffectFusion53Behaviour()
	{
	}

	public override void Awake ()
	{	
		Init();
		InitAction();
		BoardInstance = BoardBehaviours.Instance;
		mFusionAnim = "5_GodCat_striple";
		timedelay = 0.1f;
	}
	
	public override void InitNew(int id,int col,int row)
	{
		if(!isInited)
		{
			Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
			mFusionAnim = "5_GodCat_striple";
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
		EffectController.Instance.returnEffectFusion53ToPool(this);
	}
	
	
	protected override void apply ()
	{
		GameInstanceBehaviour.Instance.black.turnOff();
		Singleton<SoundController>.Instance.playSound(18);
		StartCoroutine(castProcess());
	}
	
	IEnumerator castProcess()
	{
		for(tempCol = 0;tempCol < BoardInstance.boardColumn;tempCol++)
		{
			for(tempRow = 0;tempRow < BoardInstance.boardRow;tempRow++)
			{
				tempCandy = BoardInstance.getCandyScriptWithColRow(tempCol,tempRow);
				
				// Only same-id candies without ice are considered; block candies still get a
				// sphere but are not set to wait for explosion.
				if(tempCandy != null && tempCandy.mID == mID && tempCandy.iceCube == null)
				{
					if(tempCandy.IsInNormalState() || tempCandy.IsInWaitExplodeState())
					{
						if(!tempCandy.isBlock){
							tempCandy.waitExplode();
						}
						createEffectSphere(tempCandy,mCol,mRow,tempCol,tempRow);
						EventDispatcher.Instance.PostEvent(EventID.OnCreateStripedCake);
						// Every sphere is followed by a timedelay wait, with no batching.
						yield return new WaitForSeconds(timedelay);
					}
				}
			}
		}
		switchState(State.DISAPPEAR);
		// Resets the shared index that explodeProcess starts from, before the DISAPPEAR handler
		// can start it.
		tempEffectIndex = 0;
	}

	IEnumerator explodeProcess()
	{
		while(tempEffectIndex < effectList.Count)
		{
			// A target that is gone or already changed is skipped after one frame. Otherwise it is
			// exploded, and after 0.5 s the same index is checked again, now true because explode
			// cleared the target. Example: three spheres with one stale target give two explosions
			// and about 1 s of waiting.
			if(effectList[tempEffectIndex].IsTargetCandyExplode()){
				tempEffectIndex++;
				yield return null;
			}else{
				effectList[tempEffectIndex].explode();
				yield return new WaitForSeconds(0.5f);
			}
		}

		tempEffectIndex = 0;
		while(tempEffectIndex < effectList.Count)
		{
			// Spheres are pooled only after all explosions, because each holds its target until
			// then.
			effectList[tempEffectIndex].returnToPool();
			tempEffectIndex++;
		}

		effectList.Clear();
		free();
	} 
	
	protected override void createEffectSphere(CandyBehaviour candy,int sourcecol,int sourcerow,int targetcol,int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive53Behaviour beh = EffectController.Instance.retrieveEffectActive53FromPool();
		beh.transform.SetParent(BoardInstance.transform);
		beh.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		beh.gameObject.SetActive(true);
		beh.InitNew(candy,targetcol,targetrow);
		effectList.Add(beh);
	}

	protected override void updateDisappearState ()
	{
		// Hides the fusion once its outro ends, independently of the sphere check below.
		if(!HaveSetAlpha && IsEndOfAnimation())
		{
			setAlpha(0f);
			HaveSetAlpha = true;
		}
		if(!isEffectFinishMove)
		{
			// Returns early while any sphere is still flying; an empty list passes at once.
			for(tempIndex = 0;tempIndex<effectList.Count;tempIndex++)
			{
				if(!effectList[tempIndex].isFinishMove)
				{
					return;
				}
			}
			isEffectFinishMove = true;
		}else{
			// Runs on a later frame than the arrival check. DISCONNECT has no handler, so Update
			// stops and the coroutine handles cleanup and free.
			if(HaveSetAlpha){
				GameInstanceBehaviour.Instance.switchToRunState();
				StartCoroutine(explodeProcess());
				switchState(State.DISCONNECT);
			}
		}
	}
}
