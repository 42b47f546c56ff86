/*
 * Slides the inner Spine object from firstLand to hitLand, fires the "play" event action there,
 * then carries on to lastLand and returns itself to the combo pool. The two Init variants differ
 * only in the looped animation name and in turning the root one way and the skeleton the other.
 */
using UnityEngine;
using DG.Tweening;

public class EffectCombo34Behaviour : EffectBehaviour
{
	[Header("Positions")]
	[SerializeField] private Transform firstLand;
	[SerializeField] private Transform hitLand;
	[SerializeField] private Transform lastLand;

	[Header("Effects")]
	[SerializeField] private Spine.Unity.SkeletonAnimation animation;

	protected void End()
	{
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		if (HaveEventAction())
		{
			clearEventAction();
		}
		EffectController.Instance.returnEffectCombo34ToPool(this);
	}

	protected void Reset()
	{
		animation.transform.localPosition = firstLand.localPosition;
	}

	private void Moving()
	{
		// Stops any tween left over from a previous use before snapping back to firstLand, so two
		// moves never run at once.
		animation.transform.DOKill();
		Reset();
		// Both legs are shares of a one-second full sweep, measured on local x only. For example,
		// first at x=0, hit at x=2 and last at x=4 give 0.5 s to the hit and 0.5 s after it.
		animation.transform.DOLocalMove(hitLand.localPosition, Mathf.Abs(1/(lastLand.localPosition.x - firstLand.localPosition.x) * (hitLand.localPosition.x - firstLand.localPosition.x))).OnComplete(
			() => {
				CallEventAnimation("play");
				animation.transform.DOLocalMove(lastLand.localPosition, Mathf.Abs(1/(lastLand.localPosition.x - firstLand.localPosition.x) * (lastLand.localPosition.x - hitLand.localPosition.x))).OnComplete(
					() => 
					{
						End();
					}
				).SetEase(Ease.Linear); }
		).SetEase(Ease.Linear);
	}

	public void InitCombo34LeftRight()
    {
        if (!isInited)
        {
            Init();
        }
        transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        skeletonAnimation.SetAnimation($"{"3x3vs4"}_{"horizon"}", true);    
		skeletonAnimation.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		Moving();  
	}

    public void InitCombo34TopDown()
    {
        if (!isInited)
        {
            Init();
        }
        // The root is turned 90° and the skeleton -90°, so the art stays upright while the local-x
        // sweep runs along the rotated axis.
        transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        skeletonAnimation.SetAnimation($"{"3x3vs4"}_{"vetical"}", true);      
        skeletonAnimation.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		Moving();
    }
}
