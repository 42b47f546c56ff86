/*
 * Plays a pooled one-shot Spine effect: InitNew starts a non-looping animation, Update waits for
 * it to end, and free hands the effect back to the pool.
 */
using UnityEngine;

public class EffectBehaviour : SpineAnimationBehaviour
{
	protected Vector3 mOriginalScale;

	public virtual void Awake()
	{
		Init();
		mOriginalScale = transform.localScale;
	}

	protected virtual void free()
	{
		if (HaveEventAction())
		{
			clearEventAction();
		}
		transform.localScale = mOriginalScale;
		EffectController.Instance.returnEffectToPool(this);
	}

	public virtual void InitNew(string anim, float scalemultiply)
	{
		if (!isInited)
		{
			Init();
			mOriginalScale = transform.localScale;
		}
		// Scale is multiplied, not set, so each reuse depends on free having restored
		// mOriginalScale; otherwise multipliers of 2 then 2 would leave the effect at 4x.
		transform.localScale *= scalemultiply;
		resetAnimation(false);
		setAnim(anim, false);
	}

	protected virtual void Update()
	{
		if (IsEndOfAnimation())
		{
			free();
		}
	}
}
