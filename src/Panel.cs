/*
 * Base class for a sliding UI panel. appear and disappear tween the anchored position between two
 * inspector targets with DOTween, record the result in state, and toggle simulation UI around the
 * motion. The status text shows an item count against a capacity. moveDraggingObject positions
 * whichever Item is registered as currentDraggingObject and locks the scroll rect once that object
 * rises above the panel. Init caches the RectTransform behind the position and size properties, so
 * it must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AssemblyCSharp;
using UnityEngine.EventSystems;

public class Panel : MonoBehaviour, IDropHandler
{
    public Vector2 appearPosition;
    public Vector2 disappearPosition;
    public float moveMax;
    public float moveSpeed;
    public float moveAceleration;
    public EventSystem eventSystem;
    public ScrollRectBehaviour scrollRect;
    public Transform Holder;
    /// <summary>
    /// Count of entries in the scroll list, refreshed by updateCurrentNumOfItemText.
    /// </summary>
    private int currentNum;
    private int maxNum;
    public Text status;
    [HideInInspector]
    public Item currentDraggingObject;
    protected RectTransform rectTransform;
    public State state;
    /// <summary>
    /// Capacity loaded from player data; addMaxNum raises it locally, and updateMaxNum reloads it.
    /// </summary>
    protected int userMaxNum;
    private float duration = 0.45f;
    protected Vector3 position = Vector3.zero;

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

    public Vector2 mSize
    {
        get
        {
            return rectTransform.sizeDelta;
        }
        set
        {
            rectTransform.sizeDelta = value;
        }
    }

    public virtual void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        updateCurrentNumOfItemText();
        userMaxNum = PlayerDataManager.Instance.Current.capacity;
        updateStatus();
        state = State.DISAPPEAR;
    }

    public void appear()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(false);
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        // The ground move object stays hidden until the slide-in completes; completion marks
        // APPEAR, allows the donate box to open and hides the middle and bottom buttons.
        moveSpeed = 0.0f;
        rectTransform.DOAnchorPos(appearPosition, duration).SetEase(Ease.InOutQuart).OnComplete(() =>
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.groundMove.gameObject.SetActive(true);
                state = State.APPEAR;
                UI_SimulationDelegate.Instance.isReadyForOpenDonateBox = true;
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI (false, true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.midButtons.SetActive(false);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.botButtons.SetActive(false);
            }
        );
    }

    public void disappear()
    {
        // Only an appeared panel hides. state flips at once, so a repeat call during the slide-out
        // does nothing, and the object is deactivated when the tween ends.
        if (state == State.APPEAR)
        {
			UI_SimulationDelegate.Instance.isReadyForOpenDonateBox = false;

            moveSpeed = 0.0f;
            state = State.DISAPPEAR;
            rectTransform.DOAnchorPos(disappearPosition, duration).OnComplete(OnDisappearDone);
        }
    }

    private void OnDisappearDone()
    {
        gameObject.SetActive(false);
    }
    
    public void goback()
    {
        // Jumps to the hidden position without a tween and leaves state unchanged.
        rectTransform.anchoredPosition = disappearPosition;
    }

    public virtual void OnDrop(PointerEventData eventData)
    {
        
    }

    protected Vector3 getWorldPosition(Vector3 pos)
    {
        // Uses Camera.main, unlike Item.getWorldPosition, which uses the UI camera.
        position = Camera.main.ScreenToWorldPoint(pos);
        position.z = 0.0f;
        return position;
    }

    public void moveDraggingObject(Vector3 position)
    {
        // World position is set first, then local z is forced to 5 so the object keeps a fixed
        // depth inside its parent.
        currentDraggingObject.transform.position = position;
        currentDraggingObject.transform.localPosition = new Vector3(currentDraggingObject.transform.localPosition.x,
                                                             currentDraggingObject.transform.localPosition.y,
                                                             5.0f);
        if (scrollRect.IsDragable())
        {
            // For a panel 400 high the threshold is its y plus 2 units; past it, scroll dragging
            // is disabled until Item.endReset re-enables it.
            if (currentDraggingObject.transform.position.y > transform.position.y + mSize.y / 200)
            {
                scrollRect.disableDrag();
            }
        }
    }

    public void updateCurrentNumOfItemText()
    {
        currentNum = scrollRect.getNumOfItemInList();
        updateStatus();
    }

    protected void updateStatus()
    {
        if (PlayerDataManager.Instance.Current.HavePurchasedUnlimitStorage)
        {
            status.text = currentNum.ToString();
        }
        else
        {
            // With 12 items and capacity 50 this shows "12/50"; with unlimited storage it shows
            // only "12".
            status.text = currentNum + "/" + userMaxNum;
        }
    }

    public void addMaxNum(int val)
    {
        userMaxNum += val;
        updateStatus();
    }

    public int getMaxNum()
    {
        return userMaxNum;
    }

    public void updateMaxNum()
    {
        userMaxNum = PlayerDataManager.Instance.Current.capacity;
        updateStatus();
    }

    public enum State
    {
        APPEAR = 1,
        DISAPPEAR = 2,
        DISCONNECT = 3
    }
}
