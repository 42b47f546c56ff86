/*
 * Spins a wheel through a timed series of states and lets it coast to rest inside a randomly
 * chosen segment. SpinWheel picks the segment and enters Start. Update then runs the delegate that
 * SwitchState installed, so each state's method runs once per frame and decides the next
 * transition: speed up to highSpeed, hold for two seconds, slow to lowSpeed, then keep turning
 * while braking only inside the target angle range.
 */
using UnityEngine;

public class SpinWheelController : MonoBehaviour {

	public enum WheelState 
	{
		Normal,
		Start,
		Idle,
		Slow,
		Stop
	}

	[Header("Wheel properties")][SerializeField] private float highSpeed;
	[SerializeField] private float lowSpeed;
	[SerializeField] private float accel;
	[SerializeField] private bool isRotating;
	[SerializeField] private WheelState state;
	[SerializeField] private int totalItem;
	[SerializeField] private int currentItem;
	[SerializeField] private float rotateSpeed;

	/// <summary>
	/// Null in the Normal state, so Update does nothing then.
	/// </summary>
	private System.Action updateFunction;
	private float time;
	private float minEulerAngles;
	private float maxEulerAngles;


	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
		if (updateFunction != null) 
		{
			updateFunction ();
		}
	}

	private void UpdateStartState()
	{
		if (rotateSpeed < highSpeed) 
		{
				rotateSpeed += accel * Time.deltaTime;
		}
		else
		{
			SwitchState (WheelState.Idle);
			time = 0;
		}

		transform.Rotate (Vector3.forward *rotateSpeed * Time.deltaTime);
	}

	private void UpdateIdleState()
	{
		time += Time.deltaTime;
		if (time > 2) 
		{
			SwitchState (WheelState.Slow);
			time = 0;
		}

		transform.Rotate (Vector3.forward *rotateSpeed * Time.deltaTime);
	}

	private void UpdateSlowState()
	{
		if (rotateSpeed > lowSpeed) {
			rotateSpeed -= accel*0.5f * Time.deltaTime;
		} 
		else 
		{
			SwitchState (WheelState.Stop);
			isRotating = false;
			time = 0;
		}

		transform.Rotate (Vector3.forward * rotateSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Brakes only while z lies inside the chosen segment's range; outside it the speed holds, so
	/// the wheel may pass the segment and lose more speed on later laps until it stops inside it.
	/// </summary>
	private void UpdateStopState()
	{
		transform.Rotate (Vector3.forward *rotateSpeed * Time.deltaTime);

		if (transform.rotation.eulerAngles.z > minEulerAngles 
			&& transform.rotation.eulerAngles.z < maxEulerAngles 
			&& rotateSpeed > 0) 
		{
				rotateSpeed -= accel*0.5f * Time.deltaTime;
				if (rotateSpeed < 0) 
				{
					rotateSpeed = 0;
				}
		}
	}

	public void SpinWheel()
	{
		isRotating = true;
		SwitchState (WheelState.Start);

		// Segments are numbered from 1; e.g. with 8 items and item 3 the range is 90 to 135
		// degrees.
		currentItem = Random.Range(1, totalItem + 1);
		minEulerAngles = (360f / totalItem) * (currentItem - 1);
		maxEulerAngles = minEulerAngles + 360f / totalItem;
	}

	public void SwitchState(WheelState newState)
	{
		state = newState;

		switch (state) 
		{
		case WheelState.Normal:
			updateFunction = null;
			break;
		case WheelState.Start:
			updateFunction = UpdateStartState;
			break;
		case WheelState.Idle:
			updateFunction = UpdateIdleState;
			break;
		case WheelState.Slow:
			updateFunction = UpdateSlowState;
			break;
		case WheelState.Stop:
			updateFunction = UpdateStopState;
			break;
		default:
			break;
		}
	}
}
