/*
 * Keeps ten object pools of effect prefabs, each reachable through a static Instance that Awake
 * sets. Awake fills every pool with the configured number of inactive instances parented under
 * this object. Callers take an instance with a retrieve method and hand it back with the matching
 * return method. Each pair shares one list. An empty list makes retrieve instantiate a fresh
 * object, so pools grow on demand and never shrink. All ten regions follow the same
 * take-from-front, add-to-back pattern and differ only in prefab, component type and count.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so Instance is null before this component wakes
	/// and after it is destroyed.
	/// </summary>
	private static EffectController mInstance = null;
	public static EffectController Instance{
		get { return mInstance;}
	}

	/// <summary>
	/// Every pool list is null until this runs, so any retrieve or return call made before Awake
	/// throws; pre-create counts of zero or less leave a pool empty but usable.
	/// </summary>
	void Awake() {
		mInstance = this;

		effectList = new List<EffectBehaviour> ();
		for(int i = 0; i < NumOfEffectPreCreate; i++) {
			EffectBehaviour effect = createEffect();
			// Parenting under the controller groups idle instances here; the return methods
			// re-parent for the same reason.
			effect.transform.SetParent(this.transform);
			effectList.Add (effect);
		}

		effectLineList = new List<EffectLineBehaviour>();
		for(int i = 0; i < NumOfEffectLinePreCreate; i++) {
			EffectLineBehaviour effect = createEffectLine();
			effect.transform.SetParent(this.transform);
			effectLineList.Add (effect);
		}

		effectSquareList = new List<EffectSquareBehaviour>();
		for(int i = 0; i < NumOfEffectSquarePreCreate; i++) {
			EffectSquareBehaviour effect = createEffectSquare();
			effect.transform.SetParent(this.transform);
			effectSquareList.Add (effect);
		}

		effectLineVsSquareList = new List<EffectCombo34Behaviour>();
		for(int i = 0; i < NumOfEffectLineVsSquarePreCreate; i++) {
			EffectCombo34Behaviour effect = createEffectLineVsSquare();
			effect.transform.SetParent(this.transform);
			effectLineVsSquareList.Add (effect);
		}

		effectActive53List = new List<EffectActive53Behaviour>();
		for(int i = 0; i < NumOfEffectActive53PreCreate; i++) {
			EffectActive53Behaviour effect = createEffectActive53();
			effect.transform.SetParent(this.transform);
			effectActive53List.Add (effect);
		}

		effectActive54List = new List<EffectActive54Behaviour>();
		for(int i = 0; i < NumOfEffectActive54PreCreate; i++) {
			EffectActive54Behaviour effect = createEffectActive54();
			effect.transform.SetParent(this.transform);
			effectActive54List.Add (effect);
		}

		effectActive55List = new List<EffectActive55Behaviour>();
		for(int i = 0; i < NumOfEffectActive55PreCreate; i++) {
			EffectActive55Behaviour effect = createEffectActive55();
			effect.transform.SetParent(this.transform);
			effectActive55List.Add (effect);
		}

		effectFusion5NList = new List<EffectFusion5NBehaviour>();
		for(int i = 0; i < NumOfEffectFusion5NPreCreate; i++) {
			EffectFusion5NBehaviour effect = createEffectFusion5N();
			effect.transform.SetParent(this.transform);
			effectFusion5NList.Add (effect);
		}

		effectFusion53List = new List<EffectFusion53Behaviour>();
		for(int i = 0; i < NumOfEffectFusion53PreCreate; i++) {
			EffectFusion53Behaviour effect = createEffectFusion53();
			effect.transform.SetParent(this.transform);
			effectFusion53List.Add (effect);
		}

		effectFusion54List = new List<EffectFusion54Behaviour>();
		for(int i = 0; i < NumOfEffectFusion54PreCreate; i++) {
			EffectFusion54Behaviour effect = createEffectFusion54();
			effect.transform.SetParent(this.transform);
			effectFusion54List.Add (effect);
		}

		effectFusion55List = new List<EffectFusion55Behaviour>();
		for(int i = 0; i < NumOfEffectFusion55PreCreate; i++) {
			EffectFusion55Behaviour effect = createEffectFusion55();
			effect.transform.SetParent(this.transform);
			effectFusion55List.Add (effect);
		}
	}

	/// <summary>
	/// Clears the static reference so later Instance reads return null rather than a destroyed
	/// object.
	/// </summary>
	public void OnDestroy() {
		mInstance = null;
	}

	#region Effect
	/// <summary>
	/// Takes the entry at index 0, so the list behaves first-in first-out with the return method
	/// adding at the end; e.g. with NumOfEffectPreCreate 3 and five retrieves without returns, the
	/// last two are new instantiations, and after all five come back the list holds five. The
	/// object is handed over still inactive and parented here, so the caller must position and
	/// activate it.
	/// </summary>
	public EffectBehaviour retrieveEffectFromPool() {
		EffectBehaviour effect;
		if( effectList.Count > 0 ){
			effect = effectList[0];
			effectList.RemoveAt(0);
		} else {
			effect = createEffect();
			effect.transform.SetParent(this.transform);
		}

		return effect;
	}

	/// <summary>
	/// Nothing checks whether the object is already in the list, so returning it twice adds two
	/// entries for the same instance.
	/// </summary>
	public void returnEffectToPool(EffectBehaviour effect) {
		effectList.Add(effect);
		effect.transform.SetParent(this.transform);
		// Deactivated after re-parenting so an idle object is never visible.
		effect.gameObject.SetActive(false);
	}

	/// <summary>
	/// The prefab must carry an EffectBehaviour; otherwise createEffect returns null and the
	/// following SetParent throws.
	/// </summary>
	public GameObject effectPrefab;
	public int NumOfEffectPreCreate;

	private List<EffectBehaviour> effectList;
	/// <summary>
	/// The new instance is deactivated right away and left at scene root; callers of this method do
	/// the parenting.
	/// </summary>
	private EffectBehaviour createEffect() {
		GameObject effectGameObject = GameObject.Instantiate(effectPrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectBehaviour>();
	}
	#endregion

	#region EffectLine
	/// <summary>
	/// Same front-of-list take as the basic effect pool, falling back to a new instance when
	/// effectLineList is empty.
	/// </summary>
	public EffectLineBehaviour retrieveEffectLineFromPool() {
		EffectLineBehaviour effect;
		if( effectLineList.Count > 0 ){
			effect = effectLineList[0];
			effectLineList.RemoveAt(0);
		} else {
			effect = createEffectLine();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}

	/// <summary>
	/// Adds at the end, so this object comes out after every instance already waiting.
	/// </summary>
	public void returnEffectLineToPool(EffectLineBehaviour effect) {
		effectLineList.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}

	public GameObject effectLinePrefab;
	public int NumOfEffectLinePreCreate;
	
	private List<EffectLineBehaviour> effectLineList;
	/// <summary>
	/// Requires effectLinePrefab to carry an EffectLineBehaviour for the returned component to be
	/// non-null.
	/// </summary>
	private EffectLineBehaviour createEffectLine() {
		GameObject effectGameObject = GameObject.Instantiate(effectLinePrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectLineBehaviour>();
	}
	#endregion

	#region EffectSquare
	/// <summary>
	/// Square effects use their own list, so square instances are never handed out as lines or
	/// basic effects.
	/// </summary>
	public EffectSquareBehaviour retrieveEffectSquareFromPool() {
		EffectSquareBehaviour effect;
		if( effectSquareList.Count > 0 ){
			effect = effectSquareList[0];
			effectSquareList.RemoveAt(0);
		} else {
			effect = createEffectSquare();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// Inactive and re-parented here on return, matching the state of freshly created instances.
	/// </summary>
	public void returnEffectSquareToPool(EffectSquareBehaviour effect) {
		effectSquareList.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectSquarePrefab;
	public int NumOfEffectSquarePreCreate;
	
	private List<EffectSquareBehaviour> effectSquareList;
	/// <summary>
	/// Instantiates effectSquarePrefab inactive; the component type must match or callers receive
	/// null.
	/// </summary>
	private EffectSquareBehaviour createEffectSquare() {
		GameObject effectGameObject = GameObject.Instantiate(effectSquarePrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectSquareBehaviour>();
	}
	#endregion

	#region ComboLineVsSquare
	/// <summary>
	/// Retrieval is named LineVsSquare while the return method is named Combo34; both work on
	/// effectLineVsSquareList, so they form one pool.
	/// </summary>
	public EffectCombo34Behaviour retrieveEffectLineVsSquareFromPool() {
		EffectCombo34Behaviour effect;
		if( effectLineVsSquareList.Count > 0 ){
			effect = effectLineVsSquareList[0];
			effectLineVsSquareList.RemoveAt(0);
		} else {
			effect = createEffectLineVsSquare();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// Puts the instance back into effectLineVsSquareList, the same list the LineVsSquare retrieve
	/// method draws from.
	/// </summary>
	public void returnEffectCombo34ToPool(EffectCombo34Behaviour effect) {
		effectLineVsSquareList.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectLineVsSquarePrefab;
	public int NumOfEffectLineVsSquarePreCreate;
	
	private List<EffectCombo34Behaviour> effectLineVsSquareList;
	/// <summary>
	/// Instantiates effectLineVsSquarePrefab and expects an EffectCombo34Behaviour on its root
	/// object.
	/// </summary>
	private EffectCombo34Behaviour createEffectLineVsSquare() {
		GameObject effectGameObject = GameObject.Instantiate(effectLineVsSquarePrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectCombo34Behaviour>();
	}
	#endregion

	#region EffectActive53
	/// <summary>
	/// Draws from effectActive53List, growing it by one instantiation whenever it is empty at call
	/// time.
	/// </summary>
	public EffectActive53Behaviour retrieveEffectActive53FromPool() {
		EffectActive53Behaviour effect;
		if( effectActive53List.Count > 0 ){
			effect = effectActive53List[0];
			effectActive53List.RemoveAt(0);
		} else {
			effect = createEffectActive53();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}

	public void returnEffectActive53ToPool(EffectActive53Behaviour effect) {
		effectActive53List.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}

	/// <summary>
	/// The Active53 pool instantiates this prefab, so it must hold an EffectActive53Behaviour on
	/// its root.
	/// </summary>
	public GameObject effectSphereActive53Prefab;
	public int NumOfEffectActive53PreCreate;
	
	private List<EffectActive53Behaviour> effectActive53List;
	private EffectActive53Behaviour createEffectActive53() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereActive53Prefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectActive53Behaviour>();
	}
	#endregion

	#region EffectActive54
	/// <summary>
	/// Same pool pattern for EffectActive54Behaviour, with its own list and pre-create count.
	/// </summary>
	public EffectActive54Behaviour retrieveEffectActive54FromPool() {
		EffectActive54Behaviour effect;
		if( effectActive54List.Count > 0 ){
			effect = effectActive54List[0];
			effectActive54List.RemoveAt(0);
		} else {
			effect = createEffectActive54();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// Adds back at the tail of effectActive54List and hides the object.
	/// </summary>
	public void returnEffectActive54ToPool(EffectActive54Behaviour effect) {
		effectActive54List.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectSphereActive54Prefab;
	public int NumOfEffectActive54PreCreate;
	
	private List<EffectActive54Behaviour> effectActive54List;
	private EffectActive54Behaviour createEffectActive54() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereActive54Prefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectActive54Behaviour>();
	}
	#endregion

	#region EffectActive55
	/// <summary>
	/// Same pool pattern for EffectActive55Behaviour, fed by effectSphereActive55Prefab.
	/// </summary>
	public EffectActive55Behaviour retrieveEffectActive55FromPool() {
		EffectActive55Behaviour effect;
		if( effectActive55List.Count > 0 ){
			effect = effectActive55List[0];
			effectActive55List.RemoveAt(0);
		} else {
			effect = createEffectActive55();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// The Active55 return hides the object after re-parenting, like the other pools.
	/// </summary>
	public void returnEffectActive55ToPool(EffectActive55Behaviour effect) {
		effectActive55List.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectSphereActive55Prefab;
	public int NumOfEffectActive55PreCreate;
	
	private List<EffectActive55Behaviour> effectActive55List;
	private EffectActive55Behaviour createEffectActive55() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereActive55Prefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectActive55Behaviour>();
	}
	#endregion

	#region EffectFusion5N
	/// <summary>
	/// Hands out EffectFusion5NBehaviour instances from effectFusion5NList, which Awake prefills
	/// with NumOfEffectFusion5NPreCreate entries.
	/// </summary>
	public EffectFusion5NBehaviour retrieveEffectFusion5NFromPool() {
		EffectFusion5NBehaviour effect;
		if( effectFusion5NList.Count > 0 ){
			effect = effectFusion5NList[0];
			effectFusion5NList.RemoveAt(0);
		} else {
			effect = createEffectFusion5N();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	public void returnEffectFusion5NToPool(EffectFusion5NBehaviour effect) {
		effectFusion5NList.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The Fusion5N pool is built from this prefab, so the prefab must hold an
	/// EffectFusion5NBehaviour.
	/// </summary>
	public GameObject effectSphereVsNormalPrefab;
	public int NumOfEffectFusion5NPreCreate;
	
	private List<EffectFusion5NBehaviour> effectFusion5NList;
	private EffectFusion5NBehaviour createEffectFusion5N() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereVsNormalPrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectFusion5NBehaviour>();
	}
	#endregion

	#region EffectFusion53
	/// <summary>
	/// Fusion53 pool, built from effectSphereVsSquarePrefab and grown on demand.
	/// </summary>
	public EffectFusion53Behaviour retrieveEffectFusion53FromPool() {
		EffectFusion53Behaviour effect;
		if( effectFusion53List.Count > 0 ){
			effect = effectFusion53List[0];
			effectFusion53List.RemoveAt(0);
		} else {
			effect = createEffectFusion53();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// Re-parents and deactivates the returned Fusion53 effect at the tail of its list.
	/// </summary>
	public void returnEffectFusion53ToPool(EffectFusion53Behaviour effect) {
		effectFusion53List.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectSphereVsSquarePrefab;
	public int NumOfEffectFusion53PreCreate;
	
	private List<EffectFusion53Behaviour> effectFusion53List;
	private EffectFusion53Behaviour createEffectFusion53() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereVsSquarePrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectFusion53Behaviour>();
	}
	#endregion

	#region EffectFusion54
	/// <summary>
	/// Fusion54 pool, built from effectSphereVsLinePrefab and grown on demand.
	/// </summary>
	public EffectFusion54Behaviour retrieveEffectFusion54FromPool() {
		EffectFusion54Behaviour effect;
		if( effectFusion54List.Count > 0 ){
			effect = effectFusion54List[0];
			effectFusion54List.RemoveAt(0);
		} else {
			effect = createEffectFusion54();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// Returning to the Fusion54 pool hides the object and queues it behind the waiting ones.
	/// </summary>
	public void returnEffectFusion54ToPool(EffectFusion54Behaviour effect) {
		effectFusion54List.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectSphereVsLinePrefab;
	public int NumOfEffectFusion54PreCreate;
	
	private List<EffectFusion54Behaviour> effectFusion54List;
	private EffectFusion54Behaviour createEffectFusion54() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereVsLinePrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectFusion54Behaviour>();
	}
	#endregion

	#region EffectFusion55
	/// <summary>
	/// Fusion55 pool, built from effectSphereVsSpherePrefab; the last of the ten pools Awake fills.
	/// </summary>
	public EffectFusion55Behaviour retrieveEffectFusion55FromPool() {
		EffectFusion55Behaviour effect;
		if( effectFusion55List.Count > 0 ){
			effect = effectFusion55List[0];
			effectFusion55List.RemoveAt(0);
		} else {
			effect = createEffectFusion55();
			effect.transform.SetParent(this.transform);
		}
		
		return effect;
	}
	
	/// <summary>
	/// Same return steps as every other pool: append, re-parent, deactivate.
	/// </summary>
	public void returnEffectFusion55ToPool(EffectFusion55Behaviour effect) {
		effectFusion55List.Add(effect);
		effect.transform.SetParent(this.transform);
		effect.gameObject.SetActive(false);
	}
	
	public GameObject effectSphereVsSpherePrefab;
	public int NumOfEffectFusion55PreCreate;
	
	private List<EffectFusion55Behaviour> effectFusion55List;
	/// <summary>
	/// Like every create method here, creates one inactive instance and returns its component
	/// without parenting it.
	/// </summary>
	private EffectFusion55Behaviour createEffectFusion55() {
		GameObject effectGameObject = GameObject.Instantiate(effectSphereVsSpherePrefab);
		effectGameObject.SetActive(false);
		return effectGameObject.GetComponent<EffectFusion55Behaviour>();
	}
	#endregion
}
