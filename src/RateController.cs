/*
 * Shows or hides the rate heart button from flags kept in PlayerPrefs. Check restores the decision
 * point and shows the button when the shown flag is 1, and Enable sets that flag. OnPressed closes
 * any open dialog, opens the rating, clears the flag and re-checks, which hides the button.
 */
using UnityEngine;

public class RateController : Singleton<RateController> {

	[Header ("UI")]
	[SerializeField]
	private Transform _heartButton;

	protected string keyShowed = "[Rate Showed]";
	protected string keyDecisionPoint = "[Rate DecisionPoint]";
	protected string point = "NONE";
	protected override void Awake () {
		base.Awake ();
        Check();
    }

	public void SetPoint (string point) {
		
		this.point = point;
		PlayerPrefs.SetString (keyDecisionPoint, point);
	}

	public string GetPoint () {
		return point;
	}

	public void Check () {
		// SetPoint also writes the value back, so a missing key gets stored as NONE.
		SetPoint (PlayerPrefs.GetString (keyDecisionPoint, "NONE"));
		if (PlayerPrefs.GetInt (keyShowed, 0) == 1) {
			Enable ();
		} else {
			Disable ();
		}
	}
	// enable the display rate button
	public void Enable () {
		PlayerPrefs.SetInt (keyShowed, 1);
		_heartButton.gameObject.SetActive (true);
	}
	// disable the display rate button
	public void Disable () {
		_heartButton.gameObject.SetActive (false);
	}
	// execute when touch on button rate
	public void OnPressed () {
		if (AppManager.mCurrentActiveDialog != null) {
			AppManager.mCurrentActiveDialog.OnTouchCloseButton ();
			AppManager.mCurrentActiveDialog = null;
		}
		AppManager.ShowRating ();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI (false, true, true);
		PlayerPrefs.SetInt (keyShowed, 0);
		Check ();
	}
}
