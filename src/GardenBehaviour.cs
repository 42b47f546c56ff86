/*
 * Holds saved garden data and the live garden that spawns its dogs. GardenInfo keeps slots, the
 * unlock flag, capacity and dog properties by key, and GardenBehaviour.Init loads one dog prefab
 * per entry under MeowHolder, then may have a random dog greet. Capacity reads and writes through
 * to the shared GardenInfo, so IsFull compares the live dog count against the saved value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GardenInfo {
	public string mID;
	public int mIndex;
	public string[] slotChild;
	public bool isUnblock;
	public DictionaryOfIntAndDog dogList;

	private string[] gardenNames = new string[] {"River Side", "Tea House", "River City"};
	private string[] gardenNames_II = new string[] { "Royal Backyard", "Outdoor Playground", "Art Square" };
	public int mCapacity = 5;
	public GardenInfo (int index, string id, string[] childs, bool unblock, DictionaryOfIntAndDog dogList, int capacity = 5, string currentspace="") {
		mIndex = index;
		// mID is a display name picked by mIndex from the list for the current space, so mIndex
		// must be 0 to 2; any other space leaves mID unassigned.
		if (string.IsNullOrEmpty(currentspace) || currentspace == NameOfSpace.WooferDelta.ToString())
        {
			mID = gardenNames [mIndex];
		}else if(currentspace == NameOfSpace.BarkleyBay.ToString())
        {
			mID = gardenNames_II[mIndex];
		}

	
		slotChild = childs;
		isUnblock = unblock;
		this.dogList = dogList;
		mCapacity = capacity;
	}

	/// <summary>
	/// Returns the largest TimeToHungry among the dogs, or 0 when there are none or all are at most
	/// 0.
	/// </summary>
	public long GetTimeToPushNotificationForHunryCats()
	{
		long timeSooner = 0;
        foreach (KeyValuePair<int, DogProperties> kVP in dogList)
        {
			long timeToHungry = kVP.Value.TimeToHungry;
			if (timeToHungry > timeSooner)
			{
				timeSooner = timeToHungry;
			}
		}
		return timeSooner;
	}
}

public class GardenBehaviour : MonoBehaviour {

	public int mIndex;
	public GardenInfo mInfo;
	
	public List<DogBehaviour> dogList;
	public Transform MeowHolder;
	public Transform bound;

	public void Init (int index, GardenInfo info) {
		mIndex = index;
		mInfo = info;
		dogList = new List<DogBehaviour> ();
		if (mInfo.dogList != null) {
			foreach (KeyValuePair<int, DogProperties> pairValue in mInfo.dogList) {
				// The prefab path is built from the dog's skin value.
				GameObject dog = (GameObject)Instantiate (Resources.Load ("prefabs/ai/dogs/common/" + pairValue.Value.skin.ToString())) as GameObject;
				DogBehaviour _d = dog.GetComponent<DogBehaviour>();
				_d.transform.SetParent (MeowHolder);
				_d.LoadCatDataDelay (pairValue.Value);

				// In the basic tutorial dogs start paused at the holder's origin; otherwise they
				// are placed around the garden position.
				if (Singleton<TutorialManager>.Instance.IsInBasicTutorial) {
					dog.transform.localPosition = Vector3.zero;
					_d.GetStateMachine ().ChangeState<DogPauseState> ();
				} else {
					_d.SetRandomPosition (transform.position);
				}
				dogList.Add (_d);
			}
		}
		// The greeting needs an unlocked garden, at least one dog, a finished basic tutorial and
		// not the first login.
		if (info.isUnblock && !MonoSingleton<AppManager>.Instance.IsFirstTimeLogging && dogList.Count > 0 && PlayerDataManager.Instance.Current.IsFinishBasicTutorial) {
			dogList [UnityEngine.Random.Range (0, dogList.Count)].TalkGreeting ();
		}

	}

	public long GetTimeToPushNotificationForHunryCats () {
		long timeSooner = 0;
		for (int i = 0; i < dogList.Count; i++) {
			long timeToHungry = dogList [i].dogProperties.TimeToHungry;
            if (timeToHungry > timeSooner) {
				timeSooner = timeToHungry;
			}
        }
		return timeSooner;
	}

	public int Capacity
	{
		get {
			return mInfo.mCapacity;
		}
		set {
			mInfo.mCapacity = value;
		}
	}
	public bool IsFull()
    {
		return dogList.Count >= Capacity;
    }

	public bool chatCyclestart;

	public void PauseAllMeow () {
		for (int i = 0; i < dogList.Count; i ++) {
			dogList [i].Pause ();
		}
	}

	public void ResumeAllMeow () {
		for (int i = 0; i < dogList.Count; i ++) {
			dogList [i].GetStateMachine ().ChangeState<DogStandState> ();
		}
	}
}
