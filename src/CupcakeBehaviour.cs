/*
 * Runs one multi-level cupcake blocker on the board. Init stores a level, and PlayIdleAnim picks
 * the matching idle clip for it. Each hit either goes to an attached ice cube or lowers the level,
 * playing a transition clip until the level reaches zero. At zero, CatchOut frees the board cell.
 * It then either flies the cupcake along a curve to the collect point for reward 14, or, when
 * there is no such point, knocks it away with a random physics push. Update drives only the FLY
 * and KNOCKOUT states, and both end by destroying the game object.
 */
using System;
using System.Collections;
using UnityEngine;

public class CupcakeBehaviour : BoardObject, IHitable, ICheckHit
{
	private enum State
	{
		NORMAL,
		HIT,
		CATCHOUT,
		FLY,
		KNOCKOUT,
		MOVEDOWN,
		LANDING,
		GEN,
		SWAP,
		CROSS
	}

	private int _currLevel;
	private State _state;
	private BoardBehaviours _boardInstance;
	private CurvePath curvePath;
	private float timeCount;

	private void Update()
	{
		if (_state == State.FLY)
		{
			updateCatchOut();
		}
		else if (_state == State.KNOCKOUT)
		{
			updateKnockout();
		}
	}

	public void Init(int id, int col, int row, int level)
	{
		base.Init();
		isBlock = true;
		_boardInstance = BoardBehaviours.Instance;
		mID = id;
		mCol = col;
		mRow = row;
		_currLevel = level;
		SwitchState(State.NORMAL);
		PlayIdleAnim();
	}

	/// <summary>
	/// An ice cube on top absorbs the hit and leaves the level unchanged. The clamp keeps the level
	/// at zero or above, so a hit at level 1 and a hit at level 0 both lead to CATCHOUT. For
	/// example, level 6 drops to 5 and enters HIT.
	/// </summary>
	public void hit()
	{
		if (iceCube != null)
		{
			iceCube.GetHit();
			return;
		}
		_currLevel = Mathf.Clamp(_currLevel - 1, 0, 100);
		if (_currLevel == 0)
		{
			SwitchState(State.CATCHOUT);
		}
		else if (_currLevel > 0)
		{
			SwitchState(State.HIT);
		}
	}

	public override bool IsInNormalState()
	{
		if (iceCube != null)
		{
			return _state == State.NORMAL && iceCube.IsInIdleState();
		}
		return _state == State.NORMAL;
	}

	private void SwitchState(State state)
	{
		_state = state;
		switch (state)
		{
		case State.HIT:
			StartCoroutine(PlayHitAnim());
			break;
		case State.CATCHOUT:
			CatchOut();
			break;
		}
	}

	/// <summary>
	/// Level 6 shows cupcake0 and level 1 shows cupcake5, so higher levels map to lower-numbered
	/// clips. Levels outside 1–6 set no clip.
	/// </summary>
	private void PlayIdleAnim()
	{
		resetAnimation(true);
		switch (_currLevel)
		{
		case 1:
			setAnim("cupcake5", true);
			break;
		case 2:
			setAnim("cupcake4", true);
			break;
		case 3:
			setAnim("cupcake3", true);
			break;
		case 4:
			setAnim("cupcake2", true);
			break;
		case 5:
			setAnim("cupcake1", true);
			break;
		case 6:
			setAnim("cupcake0", true);
			break;
		}
	}

	/// <summary>
	/// Runs after hit has already lowered the level, so level 5 plays cupcake0_1, the step from 6
	/// to 5. The completion callback returns to NORMAL only while the level is still positive.
	/// </summary>
	private IEnumerator PlayHitAnim()
	{
		SoundController.Instance.playSound(72, false);
		skeletonAnimation.skeleton.SetToSetupPose();
		skeletonAnimation.state.ClearTrack(0);
		switch (_currLevel)
		{
		case 5:
			setAnim("cupcake0_1", false);
			break;
		case 4:
			setAnim("cupcake1_2", false);
			break;
		case 3:
			setAnim("cupcake2_3", false);
			break;
		case 2:
			setAnim("cupcake3_4", false);
			break;
		case 1:
			setAnim("cupcake4_5", false);
			break;
		}
		onCompleteAnim = delegate
		{
			if (_currLevel > 0)
			{
				SwitchState(State.NORMAL);
			}
		};
		yield return null;
	}

	private void CatchOut()
	{
		Transform destinatonCollectTransform = _boardInstance.GetDestinatonCollectTransform(14);
		timeCount = 0f;
		// Clears the board cell before any animation, so the cell counts as empty at once.
		_boardInstance.setObjectInList(null, mCol, mRow);
		_boardInstance.removeBoardObjectFromCross(this);
		if (destinatonCollectTransform != null)
		{
			changeSortingOrder(102);
			curvePath = new CurvePath();
			curvePath.setPoint(base.transform.position, destinatonCollectTransform.position);
			ParticleSystem componentInChildren = GetComponentInChildren<ParticleSystem>();
			componentInChildren.Play();
			_boardInstance.collectReward(14);
			SwitchState(State.FLY);
		}
		else if (GameUtils.randomPercent(50f))
		{
			// With no collect destination, left and right knockouts are picked with equal odds.
			knockouttoright();
		}
		else
		{
			knockouttoleft();
		}
	}

	private void updateCatchOut()
	{
		// timeCount grows by smoothed frame time, so the flight from t=0 to t=1 takes about one
		// second.
		if (timeCount >= 1f)
		{
			changeSortingOrder(0);
			_boardInstance.updateRewardText();
			StartCoroutine(WaitParticle());
		}
		else
		{
			timeCount += Time.smoothDeltaTime;
			Vector3 position = curvePath.CalculateBezierPoint(timeCount);
			base.transform.position = position;
		}
	}

	/// <summary>
	/// Hides the mesh and stops the particles, then waits half a second before destroying the
	/// object.
	/// </summary>
	private IEnumerator WaitParticle()
	{
		GetComponent<MeshRenderer>().enabled = false;
		ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
		particle.Stop();
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void knockouttoright()
	{
		changeSortingOrder(100);
		Vector2 knockForce = Vector2.zero;
		// Both components fall in 300–500, so the push goes up and to the right. knockouttoleft
		// negates only x.
		knockForce.x = UnityEngine.Random.Range(300f, 500f);
		knockForce.y = UnityEngine.Random.Range(300f, 500f);
		knockout(knockForce);
	}

	public void knockouttoleft()
	{
		changeSortingOrder(100);
		Vector2 knockForce = Vector2.zero;
		knockForce.x = 0f - UnityEngine.Random.Range(300f, 500f);
		knockForce.y = UnityEngine.Random.Range(300f, 500f);
		knockout(knockForce);
	}

	private void knockout(Vector2 knockForce)
	{
		Rigidbody2D component = GetComponent<Rigidbody2D>();
		component.isKinematic = false;
		component.AddForce(knockForce);
		SwitchState(State.KNOCKOUT);
	}

	private void updateKnockout()
	{
		// Destroys the object once it falls below y = -orthographicSize of the main camera.
		if ((double)base.transform.position.y < (double)(0f - Camera.main.orthographicSize))
		{
			changeSortingOrder(0);
			GetComponent<Rigidbody2D>().isKinematic = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
