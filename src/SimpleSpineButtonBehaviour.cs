/*
 * Spine-animated button that raises touchEvent on mouse press and releaseEvent on release, both
 * gated by a flag that disableTouch and enableTouch switch.
 */
using UnityEngine;
using UnityEngine.Events;

public class SimpleSpineButtonBehaviour : SpineAnimationBehaviour
{
    public UnityEvent touchEvent;
    public UnityEvent releaseEvent;
    /// <summary>
    /// While false, presses and releases are ignored, but registered listeners are kept.
    /// </summary>
    bool IsTouchable = true;
    public void setOnTouch(UnityAction action)
    {
        touchEvent.AddListener (action);
    }

    // Use this for initialization
    void Start ()
    {
        Init ();
    }

    void OnMouseDown ()
    {
        if (IsTouchable)
        {
            touchEvent.Invoke ();
        }
    }

    void OnMouseUp ()
    {
        if (IsTouchable)
        {
            releaseEvent.Invoke ();
        }
    }


    public void disableTouch()
    {
        IsTouchable = false;
    }
    public void enableTouch()
    {
        IsTouchable = true;
    }
}
