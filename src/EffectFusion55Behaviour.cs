/*
 * Runs a fusion effect through a small state machine. APPEAR plays an intro. NORMAL loops the main
 * animation and starts a coroutine that sweeps the board, firing an EffectActive55Behaviour sphere
 * at each eligible candy, cupcake or rock. DISAPPEAR plays the outro and then returns the object
 * to its pool. Update dispatches through the action table built by InitAction. Subclasses change
 * the animation prefix, the sweep, the sphere type and the pool.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class EffectFusion55Behaviour:EffectBehaviour
{	
	/// <summary>
	/// Each value is cast to int to index actions, which relies on the default consecutive
	/// numbering from 0.
	/// </summary>
	protected enum State
	{
		APPEAR,
		NORMAL,
		DISAPPEAR,
		DISCONNECT
	}
	protected State state;
	protected BoardBehaviours BoardInstance;
	/// <summary>
	/// One handler per State; the NORMAL and DISCONNECT entries stay null.
	/// </summary>
	private UnityAction[] actions;
	private UnityAction tempAction;
	protected int mID;
	protected int mCol;
	protected int mRow;
	protected string mFusionAnim;
	/// <summary>
	/// Wait used after every sixth sphere; the other spheres wait a fixed 0.1 s.
	/// </summary>
	protected float timedelay;
	protected int numcount;
	protected CandyBehaviour tempCandy;
	protected CupcakeBehaviour tempCupCake;
	protected RockBehaviour tempRock;
	protected int tempCol;
	protected int tempRow;
	
	public EffectFusion55Behaviour()
	{
	}

	public override void Awake ()
	{
		Init();
		InitAction();
		BoardInstance = BoardBehaviours.Instance;
		mFusionAnim = "5_GodCat_55";
		timedelay = 0.1f;
	}

	public virtual void InitNew(int id,int col,int row)
	{
		// Repeats Awake's setup when isInited is false, so a pooled object has its action table
		// and board reference.
		if(!isInited)
		{
			Init();
			InitAction();
			BoardInstance = BoardBehaviours.Instance;
			mFusionAnim = "5_GodCat_55";
			timedelay = 0.1f;
		}
		mID = id;
		mCol = col;
		mRow = row;
		// Resets the pacing count so each run starts from zero.
		numcount = 0;
		switchState(State.APPEAR);
	}

	protected void InitAction()
	{
		// Only APPEAR and DISAPPEAR get a handler. Update is therefore idle in NORMAL, where the
		// coroutine does the work, and in DISCONNECT.
		System.Array states = System.Enum.GetValues(typeof(State));
		actions = new UnityAction[states.Length];
		
		foreach(State st in states)
		{
			switch(st)
			{
			case State.APPEAR:
				actions[(int)st] = updateAppearState;
				break;
				
			case State.DISAPPEAR:
				actions[(int)st] = updateDisappearState;
				break;
			}
		}
	}
	
	protected override void free()
	{
		EffectController.Instance.returnEffectFusion55ToPool(this);
	}
	
	
	protected virtual void apply ()
	{
		// Called from switchState when entering NORMAL; it turns off the black overlay, plays
		// sound 18 and starts the sweep.
		GameInstanceBehaviour.Instance.black.turnOff();
		Singleton<SoundController>.Instance.playSound(18);
		StartCoroutine(explode());
	}


	
	protected void switchState(State newstate)
	{
		switch(newstate)
		{
		case State.NORMAL:
			resetAnimation(false);
			setAnim(mFusionAnim,true,0f);
			apply();
			break;
			
		case State.APPEAR:
			resetAnimation(false);
			setAnim(mFusionAnim + "_appear",false,0f);
			break;
			
		case State.DISAPPEAR:
			resetAnimation(false);
			setAnim(mFusionAnim + "_disappear",false,0f);
			break;
		}
		
		// state is assigned after the switch, so during apply() it still holds the previous state.
		state = newstate;
	}
	protected virtual IEnumerator explode()
	{
		// Sweeps every cell column by column. For each cell the candy is tried first, then a
		// cupcake, then a rock. A continue after firing a sphere skips the remaining checks for
		// that cell.
		for(tempCol = 0;tempCol < BoardInstance.boardColumn;tempCol++)
		{
			for(tempRow = 0;tempRow < BoardInstance.boardRow;tempRow++)
			{
				tempCandy = BoardInstance.getCandyScriptWithColRow(tempCol,tempRow);
				
				if(tempCandy != null)
				{
					if(tempCandy.IsInNormalState() || tempCandy.IsInWaitExplodeState())
					{
						// Exact-type CandyBehaviour objects with power 5 and no ice get no sphere;
						// this continue also skips the cupcake and rock checks for that cell.
						if((tempCandy.iceCube == null && tempCandy.GetType() == typeof(CandyBehaviour) && tempCandy.GetComponent<CandyBehaviour>().mPow == 5))
						{
							continue;
						}
						// Only exact-type, non-block candies are set to wait for explosion; ice on
						// any eligible candy takes one hit.
						if(!tempCandy.isBlock && tempCandy.GetType() == typeof(CandyBehaviour))
						{
							tempCandy.waitExplode();
						}
						if(tempCandy.iceCube != null){
							tempCandy.iceCube.GetHit();
						}
						createEffectSphere(tempCandy,mCol,mRow,tempCol,tempRow);
						numcount++;
						// Pacing: spheres 1 to 5 each wait 0.1 s, and the sixth resets the count
						// and waits timedelay. With timedelay set to 0.1, every wait is equal.
						if(numcount > 5){
							numcount = 0;
							yield return new WaitForSeconds(timedelay);
						}else{
							yield return new WaitForSeconds(0.1f);
						}
						continue;
					}
				}

				tempCupCake = BoardInstance.GetCupCakeWithColRow(tempCol,tempRow);
				if(tempCupCake != null)
				{
					if(tempCupCake.IsInNormalState() || tempCupCake.IsInWaitExplodeState())
					{	
						tempCupCake.hit();
						createEffectSphere(tempCupCake,mCol,mRow,tempCol,tempRow);
						numcount++;
						if(numcount > 5){
							numcount = 0;
							yield return new WaitForSeconds(timedelay);
						}else{
							yield return new WaitForSeconds(0.1f);
						}
						continue;
					}
				}

				tempRock = BoardInstance.GetRockWithColRow(tempCol,tempRow);
				if(tempRock != null)
				{
					if(tempRock.IsInNormalState() || tempRock.IsInWaitExplodeState())
					{						
						tempRock.SpecialHit();
						createEffectSphere(tempRock,mCol,mRow,tempCol,tempRow);
						numcount++;
						if(numcount > 5){
							numcount = 0;
							yield return new WaitForSeconds(timedelay);
						}else{
							yield return new WaitForSeconds(0.1f);
						}
					}
				}
				
			}
		}
		// Score is added once after the sweep, with 8 and the board's cell count, for example 81
		// on a 9 × 9 board.
		BoardInstance.addScore(mID,mCol,mRow,8,BoardInstance.boardRow * BoardInstance.boardColumn);
		switchState(State.DISAPPEAR);
		GameInstanceBehaviour.Instance.switchToRunState();
	} 
	
	/// <summary>
	/// Spawns a sphere at the fusion cell, aimed at the target's current local position, tinted by
	/// its mID and animated with its skin.
	/// </summary>
	protected virtual void createEffectSphere(CandyBehaviour candy,int sourcecol,int sourcerow,int targetcol,int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive55Behaviour beh = EffectController.Instance.retrieveEffectActive55FromPool();
		beh.transform.SetParent(BoardInstance.transform);
		beh.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		beh.gameObject.SetActive(true);
		beh.InitNew(candy.transform,candy.mID,targetcol,targetrow,candy.currentSkin);
	}

	/// <summary>
	/// Cupcake and rock spheres pass false, so InitNew sets no animation for them.
	/// </summary>
	protected virtual void createEffectSphere(CupcakeBehaviour cupcake,int sourcecol,int sourcerow,int targetcol,int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive55Behaviour beh = EffectController.Instance.retrieveEffectActive55FromPool();
		beh.transform.SetParent(BoardInstance.transform);
		beh.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		beh.gameObject.SetActive(true);
		beh.InitNew(cupcake.transform,cupcake.mID,targetcol,targetrow,cupcake.currentSkin,false);
	}

	protected virtual void createEffectSphere(RockBehaviour rock,int sourcecol,int sourcerow,int targetcol,int targetrow)
	{
		Singleton<SoundController>.Instance.playSound(32);
		EffectActive55Behaviour beh = EffectController.Instance.retrieveEffectActive55FromPool();
		beh.transform.SetParent(BoardInstance.transform);
		beh.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol,sourcerow);
		beh.gameObject.SetActive(true);
		beh.InitNew(rock.transform,rock.mID,targetcol,targetrow,rock.currentSkin,false);
	}

	protected override void Update ()
	{
		// The state's integer value picks the handler; a null entry means no per-frame work.
		tempAction = actions[(int)state];
		if(tempAction != null)
		{
			tempAction();
		}
	}

	void updateAppearState()
	{
		// Once the intro ends, the effect enters NORMAL, which starts the sweep.
		if(IsEndOfAnimation())
		{
			switchState(State.NORMAL);
		}
	}

	protected virtual void updateDisappearState()
	{
		// After the outro, free returns the object to its pool.
		if(IsEndOfAnimation())
		{
			free();
		}
	}
}
