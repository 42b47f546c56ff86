/*
 * Abstract base for power-up buttons built on SimpleSpineButtonBehaviour. It stores movement
 * tuning (speed, acceleration, max), an index, a description and a PowerUp kind, plus selection
 * and position state. Setup, activation on a BoardObject, movement and reset are left to
 * subclasses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public abstract class APowerUp : SimpleSpineButtonBehaviour {
	[SerializeField]
	public float speed;
	[SerializeField]
	public float acceleration;
	[SerializeField]
	public float max;
	public int mIndex;
	public string mDescription;
	public PowerUp powerUpType;

	protected bool mIsSelected;
	protected Vector3 mDestination;
	protected Vector3 mOriginalPosition;
	protected Vector3 mDescPosition;


	public abstract void Init(Vector3 despos, int index);
	public abstract void Activate(BoardObject boardObj);
	public abstract void ChooseBehaviour();
	protected abstract IEnumerator MoveToDestination(Action action);
	public abstract void speedUp();
	public abstract void reset();
	public abstract void alert();
}
