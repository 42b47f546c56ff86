/*
 * Pools candy and score objects behind a static Instance set in Awake. Awake pre-creates the
 * configured counts inactive under this object. Retrieval takes from the front of a list and
 * instantiates when it is empty; return puts the object at the back. Candy prefabs come from the
 * inspector or from Resources, depending on the game mode, and returning a candy also drops its
 * blocker and lowers a per-id counter kept by BoardBehaviours.
 */
using UnityEngine;
using System.Collections.Generic;
using Dormedex.Ugui;

public class PoolController : MonoBehaviour {
	private static PoolController mInstance = null;
	public static PoolController Instance{
		get { return mInstance;}
	}
	
	void Awake() {
		mInstance = this;
		
		candyList = new List<CandyBehaviour> ();
		for(int i = 0; i < NumOfCandyPreCreate; i++){
			CandyBehaviour candy = createCandy();
			candy.transform.SetParent(this.transform);
			candyList.Add (candy);
		}

		scoreList = new List<ScoreBehaviour> ();
		for (int i = 0; i < NumOfScorePreCreate; i++) {
			ScoreBehaviour score = createScore();
			score.transform.SetParent(this.transform);
			scoreList.Add (score);
		}
	}
	
	public void OnDestroy() {
		mInstance = null;
	}

	public void createPool() {
	}

	public GameObject candyPrefabs;
	public int NumOfCandyPreCreate;
	public int NumOfScorePreCreate;
	#region Candy
	private List<CandyBehaviour> candyList;
	
	public CandyBehaviour retrieveCandyFromPool() {
		CandyBehaviour candy;
		if( candyList.Count > 0 ){
			candy = candyList[0];
			candyList.RemoveAt(0);
		} else {
			candy = createCandy();
			candy.transform.SetParent( transform );
		}
		// Set on every retrieval, reused or new, so a candy never arrives untouchable.
		candy.isTouchable = true;
		return candy;
	}

	public void returnToPool(CandyBehaviour candy) {
		if (candy.mBlocker != null) {
			// The blocker object is destroyed and the reference cleared so a reused candy carries
			// none.
			Destroy (candy.mBlocker.gameObject);
			candy.mBlocker = null;
		}

		// Lowers this id's count by one, clamped at 0, so a count of 0 stays 0; ids missing from
		// the dictionary are left alone.
		if (BoardBehaviours.Instance.candyCallTime.ContainsKey (candy.mID)) {
			BoardBehaviours.Instance.candyCallTime [candy.mID] = Mathf.Clamp (BoardBehaviours.Instance.candyCallTime [candy.mID] - 1, 0, int.MaxValue);
		}

		candyList.Add (candy);
		candy.transform.SetParent (transform);
		candy.gameObject.SetActive (false);
	}
	#endregion
	
	private CandyBehaviour createCandy() {
		GameObject candyGameObject;
		// Mode 3 uses the inspector prefab; every other mode loads the Resources prefab on each
		// creation.
		if (GameModel.Instance.currentMode == 3) {
			candyGameObject = GameObject.Instantiate(candyPrefabs);
		} else { 
			candyGameObject = GameObject.Instantiate(Resources.Load ("prefabs/puzzle/candy")) as GameObject;
		}
		candyGameObject.SetActive(false);
		return candyGameObject.GetComponent<CandyBehaviour>();
	}

	#region Score
	private List<ScoreBehaviour> scoreList;
	
	public ScoreBehaviour retrieveScoreFromPool() {
		ScoreBehaviour score;
		if( scoreList.Count > 0 ){
			score = scoreList[0];
			scoreList.RemoveAt(0);
		} else {
			score = createScore();
			score.transform.SetParent( transform );
		}
		
		return score;
	}
	
	public void returnToPool(ScoreBehaviour score) {
		scoreList.Add (score);
		score.transform.SetParent (transform);
		score.gameObject.SetActive (false);
	}
	#endregion
	
	private ScoreBehaviour createScore() {
		GameObject scoreGameObject = GameObject.Instantiate(Resources.Load ("prefabs/puzzle/score")) as GameObject;
		scoreGameObject.SetActive(false);
		return scoreGameObject.GetComponent<ScoreBehaviour>();
	}
}
