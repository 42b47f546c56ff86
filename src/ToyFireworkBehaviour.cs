using UnityEngine;

// The firework toy (prefabs/simulation/ware/effect/Firework): dropped on the garden, a firework shooter from the pool
// stands there and shoots for a while at night.
public class ToyFireworkBehaviour : EffectToyItemBehaviour
{
    public int shots = 10;

    protected override void ActivateEffect(Vector3 dropPosition)
    {
        base.ActivateEffect(dropPosition);
        GameObject shooter = Singleton<GlobalObjectPool>.Instance.getFromPool(GlobalObjectPool.objectsIndex.fireworkShooter, false);
        dropPosition.z = 0;
        shooter.transform.position = dropPosition;
        shooter.GetComponent<FireworkShooter>().Init(shots);
        endDragOnPanel();
        EventDispatcher.Instance.PostEvent(EventID.OnPlayFirework);
    }
}
