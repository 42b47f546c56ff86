/*
 * Pre-creates poolSize inactive copies of each effect prefab, grouped under one child object per
 * prefab, and hands them out by effectsIndex. getFromPool activates and removes the first pooled
 * copy, or instantiates a fresh one when that list is empty, and returnToPool deactivates a copy
 * and puts it back.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPool : MonoSingleton<EffectPool> {

	/// <summary>
	/// Each value's position must match the order of prefabs in effects, since its integer value
	/// indexes both lists.
	/// </summary>
	public enum effectsIndex {
		eat,
		notice,
		ignore,
		beg,
		dare,
		dust,
		talkOther,
		talkAlone,
		sleep,
		chilli,
		smoke,
		exotic,
		underExotic,
		spring,
		flower,
		springDust,
		touch,
		coin,
		talkText,
		fallDust,
		winterDust,
		talkTextLeft,
		heartBalloon,
		heartFly,
		smokeTop,
		Dogshit,
		BubbleAsk,
		touch_II,
	}

	[Header("Effect prefabs")]
	public List<GameObject> effects;
	private List<GameObject>[] pooledObjects;
	public int poolSize;

	protected override void OnDestroy() {
		_instance = null;
	}

	protected override void Awake () {
		base.Awake ();
		pooledObjects = new List<GameObject>[effects.Count];
		for (int i = 0; i < effects.Count; i++) {
			pooledObjects [i] = new List<GameObject> ();

			GameObject parent = new GameObject (effects [i].name + " pool");
			parent.transform.SetParent (transform);

			for (int j = 0; j < poolSize; j++) {
				GameObject newObject = (GameObject)Instantiate(effects[i]) as GameObject;
				newObject.transform.SetParent (parent.transform);
				pooledObjects [i].Add (newObject);
				newObject.SetActive (false);
			}
		}
	}

	public GameObject getFromPool (effectsIndex index) {
		List<GameObject> listEffect = pooledObjects [(int)index];
		if (listEffect.Count > 0) {
			GameObject target = listEffect [0];
			target.SetActive (true);
			listEffect.Remove (target);

			return target;
		} else {
			// A fresh instance isn't parented or tracked; it joins the pool only when it is
			// returned.
			GameObject target = (GameObject)GameObject.Instantiate(effects [(int)index]);
			return target;
		}
	}

	public void returnToPool(GameObject effect, effectsIndex index){
		List<GameObject> listEffect = pooledObjects [(int)index];
		effect.SetActive (false);
		// Relies on the pool parents created in Awake being this object's children in effects
		// order.
		effect.transform.SetParent (transform.GetChild((int)index));
		effect.transform.localScale = Vector3.one;
		listEffect.Add (effect);
	}
}
