using Spine;
using Spine.Unity;
using UnityEngine;

// Dresses a dog's Spine art (garden dog: DogBehaviour.dogWearingHelper; dressing room preview: DogRendererUI):
// each cloth type (Hat, Face, Shirt, Wing) is a slot of the skeleton and the cloth id the attachment shown in it.
public class DogAttachClothHelper : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;

    private Skeleton Skeleton
    {
        get
        {
            if (skeletonAnimation == null)
            {
                skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            }
            return skeletonAnimation.Skeleton;
        }
    }

    public void SetCloth(string type, string id)
    {
        Skeleton.SetAttachment(type, id);
    }

    // Takes the cloth of that type off; with all, every slot goes back to the bare dog.
    public void ResetCloth(string type, bool all = false)
    {
        if (all)
        {
            Skeleton.SetSlotsToSetupPose();
            return;
        }
        Skeleton.SetAttachment(type, null);
    }

    public void ResetWings()
    {
        ResetCloth(DogClothSlot.Wing.ToString());
    }
}
