using DG.Tweening;
using UnityEngine;

public class EffectSquareBehaviour : EffectBehaviour
{
	protected override void free()
	{
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		if (HaveEventAction())
		{
			clearEventAction();
		}
		transform.localScale = mOriginalScale;
		EffectController.Instance.returnEffectSquareToPool(this);
	}

	public override void InitNew(string anim, float scalemultiply)
	{
		base.InitNew(anim, scalemultiply);
		// Random rotation for each spawn. free() resets it to zero before returning to the pool.
		transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
	}
}
