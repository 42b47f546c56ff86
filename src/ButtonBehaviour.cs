/*
 * Runs a button through idle, press and release states, playing a clip for each through its
 * animation base class. Mouse down plays the press clip and fires OnTouchEvent, and mouse up plays
 * release and fires OnReleaseEvent. Update returns to the looping idle clip once the release clip
 * ends.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonBehaviour : SpineAnimationBehaviour
{
	private enum State
	{
		IDLE,
		PRESS,
		RELEASE
	}

	private ButtonBehaviour.State state;

	private bool IsTouchable = true;

	public UnityEvent OnTouchEvent;

	public UnityEvent OnReleaseEvent;

	private void Start()
	{
		this.Init();
	}

	private void Update()
	{
		if (this.state == ButtonBehaviour.State.RELEASE && this.IsEndOfAnimation())
		{
			this.switchState(ButtonBehaviour.State.IDLE);
		}
	}

	private void OnMouseDown()
	{
		if (!this.IsTouchable)
		{
			return;
		}
		this.switchState(ButtonBehaviour.State.PRESS);
		this.OnTouchEvent.Invoke();
	}

	private void OnMouseUp()
	{
		if (!this.IsTouchable)
		{
			return;
		}
		this.switchState(ButtonBehaviour.State.RELEASE);
		this.OnReleaseEvent.Invoke();
	}

	private void switchState(ButtonBehaviour.State newstate)
	{
		this.resetAnimation(true);
		switch (newstate)
		{
			case ButtonBehaviour.State.IDLE:
			{
				this.setAnim("Button_Idle", true, 0f);
				break;
			}
			case ButtonBehaviour.State.PRESS:
			{
				this.setAnim("Button_Press", false, 0f);
				break;
			}
			case ButtonBehaviour.State.RELEASE:
			{
				this.setAnim("Button_Release", false, 0f);
				break;
			}
		}
		this.state = newstate;
	}

	/// <summary>
	/// While touch is disabled, mouse events are ignored but the current state and clip stay as
	/// they are.
	/// </summary>
	public void disableTouch()
	{
		this.IsTouchable = false;
	}

	public void enableTouch()
	{
		this.IsTouchable = true;
	}
}
