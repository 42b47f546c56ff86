/*
 * An inventory cloth entry that shares its gestures with the list. When a drag starts, a mainly
 * vertical pull becomes an item drag, while any other gesture keeps being forwarded to the scroll
 * rect. Dropping the item on a dog swaps cloths: one unit leaves this item, the dog's previous
 * cloth of that type returns to the panel, and the dog wears the new one before saving.
 * updateStatus mirrors each quantity change into the scroll rect's data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// A cloth in the inventory list (prefabs/simulation/ware/cloth/ClothItem): pulled up out of the list and dropped
// on a dog, the dog wears it (its old cloth of that type comes back to the inventory). Dragged sideways it scrolls the list.
public class ClothItemBehaviour : Item, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform imageHolder;

    public void Init(int quatity, ShopItemProperty property)
    {
        // The base Init runs even with a null property, which leaves id, type and image unset.
        Init(quatity);
        if (property == null)
        {
            return;
        }
        mID = property.Id;
        mType = property.Type.ToString();
        GameObject image = LoadSpriteFromSpriteHelper.Instance.GenerateImage(mID, mType, 200, 250);
        if (image != null)
        {
            image.transform.SetParent(imageHolder != null ? imageHolder : transform);
            image.transform.localPosition = Vector3.zero;
            image.transform.localScale = Vector3.one;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        ScrollRectBehaviour scroll = PanelItemBehaviour.Instance.scrollRect;
        // The scroll rect always gets the begin event first, so a sideways gesture keeps scrolling
        // normally.
        scroll.OnBeginDrag(eventData);
        float dx = eventData.position.x - eventData.pressPosition.x;
        float dy = eventData.position.y - eventData.pressPosition.y;
        // For example, a press at (100,100) that is now at (110,160) gives dy 60 against dx 10, so
        // the item is dragged, if the list allows it.
        if (Mathf.Abs(dy) > Mathf.Abs(dx) && scroll.IsDragable())
        {
            scroll.disableDrag();
            beginDrag();
            DictionaryOfStringAndInt notices;
            // Picking the cloth up clears its new-item notice count.
            if (PlayerDataManager.Instance.Current.listClothNotice.TryGetValue(mType, out notices) && notices.ContainsKey(mID))
            {
                notices[mID] = 0;
            }
            notice.SetActive(false);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Once an item drag has begun, drag events no longer reach the list.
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

    protected override void endDragOnGround()
    {
        Vector3 drop = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        DogBehaviour dog = DogBehaviour.FindDogAt(new Vector3(drop.x, drop.y, 0f));
        if (dog == null)
        {
            endDragOnPanel();
            return;
        }
        // Type and id are copied before endDragOnPanel and substractQuatity, whose updateStatus
        // can take this item out of the list at quantity 0.
        string type = mType;
        string id = mID;
        // The old cloth is read before Wear replaces it.
        string oldId = dog.dogProperties.GetClothId(type);
        endDragOnPanel();
        substractQuatity(1);
        if (!string.IsNullOrEmpty(oldId))
        {
            PanelItemBehaviour.Instance.returnClothToPanel(type, oldId, true);
        }
        dog.Wear(type, id);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        PlayerDataManager.Instance.Save();
    }

    // Keeps the inventory data (PlayerData.cloths / clothsList) in step with the quantity; at 0 the item leaves the list.
    protected override void updateStatus()
    {
        ScrollRectBehaviour scroll = PanelItemBehaviour.Instance.scrollRect;
        // A quantity at or below 0 removes the entry; otherwise the new count is written for this
        // type and id.
        if (mQuatity <= 0)
        {
            scroll.removeClothFromList(this);
        }
        else
        {
            scroll.updateCloth(mType, mID, mQuatity);
        }
        scroll.updateNumOfItem();
        PanelItemBehaviour.Instance.UpdateTabQuantity();
    }
}
