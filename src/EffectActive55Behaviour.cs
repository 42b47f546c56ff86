/*
 * Moves a trail sphere in board-local space toward a captured target position at sphereMoveSpeed.
 * On arrival it hits the target cell if a candy is still there, then returns itself to the pool.
 * InitNew must run before Update so that the destination and the trail material are set.
 */
using UnityEngine;

public class EffectActive55Behaviour:EffectBehaviour
{
	protected int mTargetCol;
	protected int mTargetRow;
	protected Vector3 mDestination;
	protected TrailRenderer trail;
	protected Material[] materialArray;
	/// <summary>
	/// Units per second: at 60 frames per second a step is about 13 × 0.0167 ≈ 0.22 local units.
	/// </summary>
	protected float sphereMoveSpeed = 13f;

	public EffectActive55Behaviour()
	{
	}

	public virtual void returnToPool()
	{
		EffectController.Instance.returnEffectActive55ToPool(this);
	}

	public override void Awake()
	{		
		Init();
		materialArray = new Material[1];
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = "effect";
		trail.sortingOrder = -1;
	}

	public virtual void InitNew(Transform tran,int id,int col,int row,string skin,bool IsHaveAnimation=true)
	{
		if(!isInited)
		{
			Init();
			materialArray = new Material[1];
			trail = GetComponent<TrailRenderer>();
			trail.sortingLayerName = "effect";
			trail.sortingOrder = -1;
		}
		mDestination = tran.localPosition;
		mTargetCol = col;
		mTargetRow = row;
		// Out-of-range ids fall back to material 0, for example id -1 or an id equal to the list
		// count.
		if(id < 0 || id >= GameInstanceBehaviour.Instance.materialList.Count)
		{
			id = 0;
		}
		materialArray[0] = GameInstanceBehaviour.Instance.materialList[id];
		trail.materials = materialArray;
		// Cupcake and rock spheres pass false, so no animation is set for them here.
		if(IsHaveAnimation){
			resetAnimation(false);
			setAnim("5_active_normal_" + skin,true,0f);
		}
	}

	protected override void Update()
	{		
		transform.localPosition = Vector3.MoveTowards(transform.localPosition,mDestination,sphereMoveSpeed * Time.smoothDeltaTime);
		if(transform.localPosition == mDestination)
		{
			if(BoardBehaviours.Instance.IsCandyAvaiableAtColRow(mTargetCol,mTargetRow)){
				BoardBehaviours.Instance.hitObject(mTargetCol,mTargetRow);
			}
			// The sphere is returned on the arrival frame whether or not a hit happened.
			returnToPool();
		}
	}
}
