/// <summary>
/// Overrides the drop dispatch so that a dragged copy flagged isEquiped goes to endDragOnEquipped
/// before the panel, donate box and ground checks; that hook is empty here.
/// </summary>
public class EquipableItem : Item
{
    protected override void endDrag()
    {
        endReset();

        if (!PanelItemBehaviour.Instance.scrollRect.IsStartDrag)
        {
            destroyDragObject();
            return;
        }

        // Equipped takes precedence when several flags are set on the copy.
        if (mDraggingItem.isEquiped)
        {
            endDragOnEquipped();
            return;
        }

        if (mDraggingItem.isDropOnPanel)
        {
            endDragOnPanel();
            return;
        }

        if (mDraggingItem.isDonated)
        {
            endDragOnDonateBox();
            return;
        }

        endDragOnGround();
    }

    protected virtual void endDragOnEquipped()
    {
    }
}
