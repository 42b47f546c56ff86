using UnityEngine;

// An inventory toy put down on the ground of the garden (spring board ...): dropped anywhere but on the panel.
public class EffectToyItemBehaviour : EffectItemBehaviour
{
    protected override void endDragOnGround()
    {
        ActivateEffect(DropPosition());
        OnUsed();
    }

    // The toy is used up where it was dropped; a subclass puts its toy there.
    protected virtual void ActivateEffect(Vector3 dropPosition)
    {
        substractQuatity(1);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowGettingToys();
    }
}
