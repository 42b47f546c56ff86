/*
 * Once the effect fires, a SpringBoard prefab is loaded, placed at the drop point with z zeroed,
 * and activated; the copy is destroyed and OnPlayTrampoline is posted.
 */
using UnityEngine;

public class ToySpringBoardBehaviour : EffectToyItemBehaviour
{
    protected override void ActivateEffect(Vector3 dropPosition)
    {
        base.ActivateEffect(dropPosition);
        var springBoardEffect = Instantiate(Resources.Load("prefabs/items/SpringBoard")) as GameObject;
        dropPosition.z = 0;
        springBoardEffect.transform.position = dropPosition;
        springBoardEffect.SetActive(true);

        endDragOnPanel();

		EventDispatcher.Instance.PostEvent (EventID.OnPlayTrampoline);
    }
}
