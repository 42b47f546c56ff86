/*
 * Implements a drag-and-drop inventory entry. beginDrag clones the item into the panel's Holder.
 * Update then polls the left mouse button, moving the clone through the panel while the button is
 * held and ending the drag when it is released. endDrag picks one outcome from flags that drop
 * targets set on the clone. PanelItemBehaviour.Instance and its scroll rect are shared state read
 * throughout a drag. Init must run first, because the size, position and quantity members use the
 * components it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public string mID;
    /// <summary>
    /// Shown by the child Text; change it through addQuatity or substractQuatity so the label and
    /// status hook stay in step.
    /// </summary>
    public int mQuatity;
    public string mType;

    /// <summary>
    /// Set on the dragged copy by drop targets such as the panel's OnDrop; endDrag reads them from
    /// mDraggingItem, not from this item.
    /// </summary>
    public bool isDropOnPanel;
    public bool isDonated;
    public bool isEquiped;

    protected RectTransform rectTransform;
    protected Text text;
    public GameObject notice;
    protected CanvasGroup canvasGroup;
    protected Vector3 tempVec;
    protected bool isDrag;
    /// <summary>
    /// The clone made in beginDrag that follows the pointer; the original stays in the list.
    /// </summary>
    protected Item mDraggingItem;
    private Vector3 position = Vector3.zero;

    public float mWidth
    {
        get
        {
            return rectTransform.sizeDelta.x;
        }
        set
        {
            // sizeDelta returns a struct copy, so the width is edited in tempVec and the whole
            // vector assigned back.
            tempVec = rectTransform.sizeDelta;
            tempVec.x = value;
            rectTransform.sizeDelta = tempVec;
        }
    }

    public Vector2 mPosition
    {
        get
        {
            return rectTransform.anchoredPosition;
        }
        set
        {
            rectTransform.anchoredPosition = value;
        }
    }

    public Vector3 mScale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }

    public virtual void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        text = transform.GetComponentInChildren<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public virtual void Init(int quatity)
    {
        Init();
        mQuatity = quatity;
        updateQuatity();
    }

    /// <summary>
    /// While a drag is active, a held button moves the clone each frame; release calls endDrag
    /// once, and endReset clears isDrag.
    /// </summary>
    protected virtual void Update()
    {
        if (isDrag)
        {
            if (Input.GetMouseButton(0))
                doDrag();
            else
                endDrag();
        }
    }

    protected virtual void beginDrag()
    {
        // The original stops blocking raycasts so drop handlers under the pointer receive the
        // drop.
        disableBlockRayCast();

        GameObject go = Instantiate<GameObject>(gameObject);
        go.transform.SetParent(PanelItemBehaviour.Instance.Holder);
        go.transform.localScale = Vector3.one;

        go.transform.GetChild(go.transform.childCount - 1).gameObject.SetActive(false);
        mDraggingItem = go.GetComponent<Item>();
        // Unity does not serialize non-public fields, so Instantiate leaves the clone's cached
        // components unset until its own Init runs.
        mDraggingItem.Init();
        mDraggingItem.disableBlockRayCast();
        mDraggingItem.notice.SetActive(false);

        // If child 1 has a MeshRenderer, raising its sorting order to 100 draws it above renderers
        // with lower orders.
        var meowRenderer = mDraggingItem.transform.GetChild(1).GetComponent<MeshRenderer>();
        if (meowRenderer != null)
        {
            meowRenderer.sortingOrder = 100;
        }

        mDraggingItem.transform.localPosition = new Vector3(mDraggingItem.transform.position.x,
                                                             mDraggingItem.transform.position.y,
                                                             5.0f);

        // Publishing the clone lets the panel move it in moveDraggingObject and inspect it in
        // OnDrop.
        PanelItemBehaviour.Instance.currentDraggingObject = mDraggingItem;
        isDrag = true;
    }

    protected virtual void doDrag()
    {
        PanelItemBehaviour.Instance.moveDraggingObject(getWorldPosition(Input.mousePosition));
    }

    protected virtual void endDrag()
    {
        // endReset runs first, so raycasts, scroll dragging and isDrag are restored whichever
        // outcome follows.
        endReset();

        // If the scroll rect never registered a drag start, the clone is only destroyed and no
        // drop outcome is applied.
        if (!PanelItemBehaviour.Instance.scrollRect.IsStartDrag)
        {
            destroyDragObject();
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

    protected virtual void endReset()
    {
        enableBlockRayCast();
        // Undoes the scroll lock that moveDraggingObject sets once the clone rises above the
        // panel.
        if (!PanelItemBehaviour.Instance.scrollRect.IsDragable())
            PanelItemBehaviour.Instance.scrollRect.enableDrag();
        isDrag = false;
    }

    protected virtual void endDragOnGround()
    {
        
    }

    protected virtual void endDragOnPanel()
    {
        Destroy(mDraggingItem.gameObject);
		PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;
    }

    protected virtual void endDragOnDonateBox()
    {
        // One unit is taken from the original's count before the clone is handed to the donate
        // box.
        substractQuatity(1);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox.donateItem(mDraggingItem);
        resetDragObject();
		PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;
    }

    protected virtual void resetDragObject()
    {
        mDraggingItem = null;
        PanelItemBehaviour.Instance.currentDraggingObject = null;
    }

    protected void destroyDragObject()
    {
        Destroy(mDraggingItem.gameObject);
    }

    public void disableBlockRayCast()
    {
        canvasGroup.blocksRaycasts = false;
    }

    public void enableBlockRayCast()
    {
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// The count moves by val with no bounds check; the label and the status hook are then
    /// refreshed.
    /// </summary>
    public virtual void substractQuatity(int val)
    {
        mQuatity -= val;
        updateQuatity();
        updateStatus();
    }

    public void addQuatity(int val)
    {
        mQuatity += val;
        updateQuatity();
        updateStatus();
    }

    public void updateQuatity()
    {
        text.text = mQuatity.ToString();
    }

    private void OnEnable()
    {
        // text is cached only by Init, so an enable before Init leaves the font alone.
        if (text != null)
        {
            text.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);    
        }
    }

    virtual protected void updateStatus()
    {
    }

    protected Vector3 getWorldPosition(Vector3 pos)
    {
        // Uses the simulation's UI camera and flattens z to 0.
        position = MonoSingleton<SimulationInstanceBehaviour>.Instance.uiCamera.ScreenToWorldPoint(pos);
        position.z = 0.0f;
        return position;
    }
}
