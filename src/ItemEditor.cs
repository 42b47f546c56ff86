/*
 * UI item in the map editor holding an id, a displayed sprite and a grid position. Init sets the
 * id and sprite, MoveToPosition tweens the transform and then records the target as the stored
 * position, and Destroy asks MapEditor to remove the item. The drag and click handlers take no
 * action.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemEditor : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public Image UIDisplay;
    public Image UITile;
    public Sprite IconTile_A;
    public Sprite IconTile_B;
    protected int Id;
    /// <summary>
    /// Grid coordinates kept apart from the transform; SetPosition stores them truncated to whole
    /// numbers.
    /// </summary>
    protected float x, y;
    protected float durationMoving = 0.3f;

    public void Init(int id, Sprite sprite)
    {
        this.Id = id;
        this.UIDisplay.sprite = sprite;

    }

    public Vector2 GetPosition()
    {
        return new Vector2(this.x, this.y);
    }
    public void SetPosition(Vector2 postion)
    {
        // The cast drops fractions, so (2.7, -1.4) is stored as (2, -1).
        this.x = (int)postion.x;
        this.y = (int)postion.y;
    }

    public void MoveToPosition(Vector2 position, System.Action OnCompleted = null)
    {
        // DOKill(true) completes any running move first, so its completion callback still fires
        // and its position is recorded before the new move starts.
        transform.DOKill(true);
        transform.DOMove(position, this.durationMoving).OnComplete(() =>
       {
           // The callback runs before the position is updated, so GetPosition inside it still
           // returns the previous coordinates.
           if (OnCompleted != null)
               OnCompleted();
           this.SetPosition(position);

       });
    }

    public void Destroy()
    {
        Singleton<MapEditor>.Instance.RemoveItems(this.Id, this);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
