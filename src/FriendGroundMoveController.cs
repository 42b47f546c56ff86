/*
 * Turns mouse or touch drags on the friend's ground into horizontal camera scrolling by passing
 * the drag offset to FriendZoneController.move and calling release when the press ends.
 */
using UnityEngine;
using System;

public class FriendGroundMoveController : MonoBehaviour
{
	private Vector3 startPos;
	
	public bool dragable = true;
	
    void OnMouseDown()
    {
		if (!dragable)
			return;
			
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
    void OnMouseDrag ()
    {
        if (AppManager.mCurrentActiveDialog != null)
            return;

        if (!dragable)
            return;
			
		Vector3 distance = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// The offset is measured from the point where the press began, not from the previous
		// frame.
		distance -= startPos;
		
		// Drags under 0.2 world units sideways are ignored, so small jitters during a tap do not
		// scroll.
		if (Math.Abs(distance.x) < 0.2f)
			return;
			
		Singleton<FriendZoneController>.Instance.move(distance);

    }
	void OnMouseUp()
	{
		if (!dragable)
			return;
			
        Singleton<FriendZoneController>.Instance.release();
	}
}
