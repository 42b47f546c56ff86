using UnityEngine;
using UnityEngine.EventSystems;

// An inventory item used on a dog (toy, potion, treat): pulled up out of the inventory list and dropped on a dog.
// Dragged sideways it scrolls the list instead. Its prefab (prefabs/simulation/ware/effect/<id>) holds mID.
public class EffectItemBehaviour : Item, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // Key of GameText.MEOW_EFFECT_SPEECH the dog says when the item is used on it.
    public string speech = "Dog";

    // The toy's own daily mission events (OnPlayBalloon ...), set on its prefab; a treat has none.
    public EventID[] playEvents = new EventID[0];

    public void OnBeginDrag(PointerEventData eventData)
    {
        ScrollRectBehaviour scroll = PanelItemBehaviour.Instance.scrollRect;
        scroll.OnBeginDrag(eventData);
        float dx = eventData.position.x - eventData.pressPosition.x;
        float dy = eventData.position.y - eventData.pressPosition.y;
        if (Mathf.Abs(dy) > Mathf.Abs(dx) && scroll.IsDragable())
        {
            scroll.disableDrag();
            beginDrag();
            ClearNotice();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            PanelItemBehaviour.Instance.scrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            PanelItemBehaviour.Instance.scrollRect.OnEndDrag(eventData);
        }
    }

    protected virtual void ClearNotice()
    {
        PlayerData data = PlayerDataManager.Instance.Current;
        if (data.listEffectNotice.ContainsKey(mID))
        {
            data.listEffectNotice[mID] = 0;
        }
        notice.SetActive(false);
    }

    protected Vector3 DropPosition()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0f;
        return pos;
    }

    protected override void endDragOnGround()
    {
        DogBehaviour dog = DogBehaviour.FindDogAt(DropPosition());
        if (dog == null)
        {
            endDragOnPanel();
            return;
        }
        AddEffect(dog);
        OnUsed();
    }

    // The dog is pleased and says so; the item is used up.
    protected virtual void AddEffect(DogBehaviour meow)
    {
        meow.GetStateMachine().ChangeState<DogStandState>();
        meow.PlayAnim(DogAnimation.Happy, false);
        meow.ShowEffect(EffectPool.effectsIndex.heartFly, 1.5f, new Vector3(0f, 3f, 0f));
        meow.TalkEffect(speech);
        substractQuatity(1);
        endDragOnPanel();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowGettingToys();
        foreach (EventID playEvent in playEvents)
        {
            EventDispatcher.Instance.PostEvent(playEvent);
        }
    }

    protected void OnUsed()
    {
        ScrollRectBehaviour scroll = PanelItemBehaviour.Instance.scrollRect;
        if (scroll.IsStartDrag)
        {
            endDragOnPanel();
        }
        PlayerDataManager.Instance.Current.achivementUseToysTime++;
        Singleton<TutorialManager>.Instance.isJustUseBall = true;
        EventDispatcher.Instance.PostEvent(EventID.OnUseToy);
        PlayerDataManager.Instance.Save();
    }

    // Keeps the inventory data (PlayerData.toys / toyList) in step with the quantity; at 0 the item leaves the list.
    protected override void updateStatus()
    {
        ScrollRectBehaviour scroll = PanelItemBehaviour.Instance.scrollRect;
        if (mQuatity <= 0)
        {
            scroll.removeEffectFromList(this);
        }
        else
        {
            scroll.updateEffect(mID, mQuatity);
        }
        scroll.updateNumOfItem();
        PanelItemBehaviour.Instance.UpdateTabQuantity();
    }
}
