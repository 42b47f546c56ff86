/*
 * Fusion variant with the 5_GodCat_normal animation. Its sweep targets only candies of the
 * fusion's mID, then adds score and plays the outro like the base class. free also removes the
 * effect from the board's effect list before pooling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectFusion5NBehaviour :EffectFusion55Behaviour
{
	public EffectFusion5NBehaviour()
	{
	}

	protected override void free ()
	{
		// The board's list entry is removed before the object goes back to the pool.
		BoardInstance.removeEffectFromList(this);
		EffectController.Instance.returnEffectFusion5NToPool(this);
	}


	public override void Awake ()
	{	
		Init();
		InitAction();
		BoardInstance = BoardBehaviours.Instance;
		mFusionAnim = "5_GodCat_normal";
		timedelay = 0.1f;
	}
	
	public override void InitNew(int id,int col,int row)
	{
		if(!isInited)
		{
			Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
			mFusionAnim = "5_GodCat_normal";
			timedelay = 0.1f;
		}
		mID = id;
		mCol = col;
		mRow = row;
		numcount = 0;
		switchState(State.APPEAR);
	}

	protected override IEnumerator explode()
	{
		for(tempCol = 0;tempCol < BoardInstance.boardColumn;tempCol++)
		{
			for(tempRow = 0;tempRow < BoardInstance.boardRow;tempRow++)
			{
				tempCandy = BoardInstance.getCandyScriptWithColRow(tempCol,tempRow);

				// Cupcakes and rocks are not swept in this variant.
				if(tempCandy != null && tempCandy.mID == mID)
				{
					if(tempCandy.IsInNormalState() || tempCandy.IsInWaitExplodeState())
					{
						// Candies with power 5 or with ice are skipped without a wait; block
						// candies get a sphere but are not set to wait for explosion.
						if(tempCandy.mPow != 5 && tempCandy.iceCube == null)
						{
							if(!tempCandy.isBlock){
								tempCandy.waitExplode();
							}
							createEffectSphere(tempCandy,mCol,mRow,tempCol,tempRow);
							numcount++;
							// Spheres 1 to 5 each wait 0.1 s, and the sixth resets the count and
							// waits timedelay.
							if(numcount > 5){
								numcount = 0;
								yield return new WaitForSeconds(timedelay);
							}else{
								yield return new WaitForSeconds(0.1f);
							}
						}
						else
						{
							continue;
						}
					}
				}
				
			}
		}
		// Score is added with 3 instead of the base class's 8, along with the board's cell count.
		BoardInstance.addScore(mID,mCol,mRow,3,BoardInstance.boardRow * BoardInstance.boardColumn);
		switchState(State.DISAPPEAR);
		GameInstanceBehaviour.Instance.switchToRunState();
	} 

	protected override void createEffectSphere(CandyBehaviour candy,int sourcecol,int sourcerow,int targetcol,int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive55Behaviour beh = EffectController.Instance.retrieveEffectActive55FromPool();
		beh.transform.SetParent(BoardInstance.transform);
		beh.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		beh.gameObject.SetActive(true);
		beh.InitNew(candy.transform,candy.mID,targetcol,targetrow,candy.currentSkin);
	}
}
