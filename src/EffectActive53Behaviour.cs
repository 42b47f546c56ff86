/*
 * A trail sphere that flies to one target candy, turns it into a power candy and marks its combo
 * parameter, then waits to be exploded. EffectFusion53Behaviour polls isFinishMove to learn that
 * the flight is done, uses IsTargetCandyExplode to skip stale targets, and calls explode. Update
 * replaces the base version, so arrival neither hits the cell nor returns the sphere to the pool.
 */
using UnityEngine;

public class EffectActive53Behaviour:EffectActive55Behaviour
{
	public bool isFinishMove;
	protected CandyBehaviour mTargetCandy;

	public EffectActive53Behaviour()
	{
	}

	public void explode ()
	{
		// Drops the reference after exploding, so the next IsTargetCandyExplode returns true; the
		// fusion's loop relies on that to move past this sphere after its 0.5 s wait.
		BoardBehaviours.Instance.explodeCandy(mTargetCandy,mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow,0);
		mTargetCandy = null;
	}

	/// <summary>
	/// True when nothing is left to explode: no target, a deactivated target object, or a target
	/// for which IsCandyComboParamChange reports true.
	/// </summary>
	public bool IsTargetCandyExplode ()
	{
		if(mTargetCandy == null || !mTargetCandy.gameObject.activeSelf)
		{
			return true;
		}
		else
		{
			if(mTargetCandy.IsCandyComboParamChange()){
				return true;
			}else{
				return false;
			}
		}
	}

	public override void returnToPool ()
	{
		EffectController.Instance.returnEffectActive53ToPool(this);
	}

	protected void createReplaceEffect(int col,int row)
	{
		EffectBehaviour beh = EffectController.Instance.retrieveEffectFromPool();
		beh.transform.SetParent(BoardBehaviours.Instance.transform);
		beh.transform.localPosition = BoardBehaviours.Instance.getBoardPositionWithColRow(col,row);
		beh.gameObject.SetActive(true);
		beh.InitNew("5_replace",1f);
	}

	public override void Awake ()
	{
		Init();
		materialArray = new Material[1];
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = "effect";
		trail.sortingOrder = -1;
	}

	public virtual void InitNew(CandyBehaviour candy,int col,int row)
	{
		// Repeats Awake's setup when isInited is false, so materialArray and trail exist before
		// they are filled below.
		if(!isInited)
		{
			Init();
			materialArray = new Material[1];
			trail = GetComponent<TrailRenderer>();
			trail.sortingLayerName = "effect";
			trail.sortingOrder = -1;
		}
		// The destination is captured once here; if the candy moves later, the sphere still flies
		// to this position.
		mDestination = candy.transform.localPosition;
		mTargetCol = col;
		mTargetRow = row;
		// candy.mID is used directly as the material index.
		materialArray[0] = GameInstanceBehaviour.Instance.materialList[candy.mID];
		trail.materials = materialArray;
		isFinishMove = false;
		mTargetCandy = candy;
		resetAnimation(false);
		setAnim("5_active_striple_" + candy.currentSkin,true,0f);
	}


	protected override void Update ()
	{
		if(!isFinishMove)
		{
			// MoveTowards returns the destination exactly once it is within one step, so the
			// equality check below fires on arrival; isFinishMove then stops all further work.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition,mDestination,sphereMoveSpeed * Time.smoothDeltaTime);

			if(transform.localPosition == mDestination)
			{
				Singleton<SoundController>.Instance.playSound(36);
				// In collect mode the candy is sent to its collect target only when the board
				// returns one, and isfish is cleared in that case; in other modes a fish is
				// spawned only for fish candies.
				if(GameModel.Instance.currentMode == GameMode.COLLECT_COOKIES){
					Transform desTran = BoardBehaviours.Instance.GetDestinatonCollectTransform(mTargetCandy.getCandyID());
					if(desTran != null){
						BoardBehaviours.Instance.generateCandyCollect(mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow,mTargetCandy.isfish,desTran);
						mTargetCandy.isfish = false;
					}
				}else{
					if(mTargetCandy.isfish){
						BoardBehaviours.Instance.generateCandyFish(mTargetCandy.mID,mTargetCandy.mCol,mTargetCandy.mRow);
						mTargetCandy.isfish = false;
					}
				}
				// Random.Range with int arguments excludes the upper bound, so the power is 2 or
				// 3.
				mTargetCandy.setPowerCandy(UnityEngine.Random.Range(2,4));
				mTargetCandy.setComboParam();
				createReplaceEffect(mTargetCandy.mCol,mTargetCandy.mRow);
				isFinishMove = true;
				// The sphere is hidden, not pooled; the owning fusion returns it to the pool after
				// exploding.
				setAlpha(0f);
			}
		}
	}
}
