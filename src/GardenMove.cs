/*
 * Lets the ground be dragged sideways to scroll the simulation view. A press records the world
 * start point and, when no garden is selected, cancels an open donate box. A drag past 0.2 world
 * units on x hides the dressing panel and moves the view by the offset, and a release hands off to
 * release and closes panels.
 */
using UnityEngine;
using System;


public class GardenNameController : MonoBehaviour
{

}

public class GroundMove : MonoBehaviour {
	private const string GARDEN_NAME_INPUT = "GardenName";
	private Vector3 startPos;
	public bool dragable = true;
	void Start () {

	}
    private void OnMouseDown () {
		if (!dragable) {
			return;
		}
		startPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden != null) {
			return;
		}
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox != null) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox.cancelDonate ();
		}
	}

	private void OnMouseDrag () {
		if (AppManager.mCurrentActiveDialog != null) {
			return;
		}
		if (!dragable) {
			return;
		}
		Vector3 curPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		curPos -= startPos;

		// Jitters under 0.2 units are ignored so a tap doesn't scroll.
		if(Math.Abs(curPos.x) < 0.2f){
			return;
		}

		if (Singleton<DressingRoomBehaviour>.Instance.state != DressingRoomBehaviour.DressingRoomState.Disappear) {
			Singleton<DressingRoomBehaviour>.Instance.HidePanel (true);
		}

		MonoSingleton<SimulationInstanceBehaviour>.Instance.move (curPos);
	}

	private void OnMouseUp () {
		if (!dragable) {
			return;
		}
		MonoSingleton<SimulationInstanceBehaviour>.Instance.release ();
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.mInfo.isUnblock) {
			if (!Singleton<DressingRoomBehaviour>.Instance.txtCatName.isFocused) {
				Singleton<DressingRoomBehaviour>.Instance.HidePanel (true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem (true);
			}

		} else {
			Vector3 curPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			curPos -= startPos;
			// On a locked garden only a near-tap, moving under 0.1 units, closes the panels; the
			// dressing panel stays open while the cat name field has focus.
			if (Math.Abs(curPos.x) > 0.1f) {
				return;
			}
			if (!Singleton<DressingRoomBehaviour>.Instance.txtCatName.isFocused) {
				Singleton<DressingRoomBehaviour>.Instance.HidePanel (true);
				MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem (true);
			}

		}
	
	}
}
