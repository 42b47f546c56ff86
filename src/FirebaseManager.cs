/*
 * Syncs the player's social data with Firebase Realtime Database. It publishes the local player's
 * garden snapshot and a smaller profile record, loads another player's snapshot to visit their
 * garden, stores and totals visitor reviews, and loads friend and suggested-friend profiles. Start
 * must find the Firebase dependencies available before InitializeFirebase sets the root reference
 * and fetches reviews. Reads run as async tasks whose continuations fill public lists and set
 * public flags that other code polls. The review and suggested-friend flags also act as a cache:
 * once set, repeat calls return early until a ten-minute timer clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using Facebook.MiniJSON;
using GetSocialSdk.Core;
using GetSocialSdk.Ui;
using UnityEngine;

public class FirebaseManager : Singleton<FirebaseManager>
{
	/// <summary>
	/// Starts as unavailable until Start runs the dependency check.
	/// </summary>
	private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
	/// <summary>
	/// Set only in InitializeFirebase; if SavePlayerDataGetsocial runs before that, the write
	/// throws inside its try and is only logged.
	/// </summary>
	private DatabaseReference dataReference;

	private const string DEFAULT_FIREBASE_DATABASE_URL = "https://sample-game-project.example/";
	private const string RECOVER_FROM_FIREBASE = "RECOVER_FROM_FIREBASE";

	/// <summary>
	/// Child path holding each player's full FriendData snapshot, keyed by GetSocial user id.
	/// </summary>
	private const string GETSOCIAL_USER_DB = "getsocial_user";
	/// <summary>
	/// Reviews are stored as review/{hostId}/{visitorId}, so each visitor holds at most one review
	/// per host.
	/// </summary>
	private const string REVIEW_DATA_DB = "review";
	/// <summary>
	/// Child path holding the smaller FriendInfo profile per user id, which the friend and
	/// suggestion queries read.
	/// </summary>
	private const string BASIC_INFO_DB = "basic_user_info";

	/// <summary>
	/// Filled by FetchPlayerDataGetsocialFromId; null while a fetch is pending or after it failed.
	/// </summary>
	private FriendData friendPlayerData;
	public FriendData FriendData
	{
		get { return friendPlayerData; }
	}

	public List<VisitorReview> listVisitorReview;
	public List<FriendInfo> listFriendInfo;

	public bool isGetDataGetsocialFinish = false;
	/// <summary>
	/// GetAllReview returns early while this is set; the timer from ReCheckReviewer clears it.
	/// </summary>
	public bool isGetAllReviewDone = false;
	public Action onNewReviewAdded;
	public bool isGetAllFriendDone = false;
	public bool isGetOneFriendDone = false;

	[HideInInspector]
	public FriendInfo frienInfo;

	// Use this for initialization
	void Start()
	{
		listVisitorReview = new List<VisitorReview>();

		// If dependencies are missing, FixDependenciesAsync tries to resolve them and the
		// continuation checks again; initialization runs only when the status is Available.
		dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
		if (dependencyStatus != Firebase.DependencyStatus.Available)
		{
			Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
			{
				dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
				if (dependencyStatus == Firebase.DependencyStatus.Available)
				{
					InitializeFirebase();
				}
				else
				{
					Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		}
		else
		{
			InitializeFirebase();
		}
	}

	private void InitializeFirebase()
	{
		FirebaseApp.DefaultInstance.SetEditorDatabaseUrl(DEFAULT_FIREBASE_DATABASE_URL);

		dataReference = FirebaseDatabase.DefaultInstance.RootReference;

		// Reviews are first fetched here, once the database is ready.
		GetAllReview();
	}

	public void SavePlayerDataGetsocial()
	{
		try
		{
			// Anonymous GetSocial users are skipped and nothing is written.
			if (GetSocial.User.IsAnonymous)
			{
				return;
			}

			FriendData data = new FriendData();
			data.gardens = PlayerDataManager.Instance.Current.gardens;
			data.listBuildingProgress = PlayerDataManager.Instance.Current.listBuildingProgress;

			data.gardens2 = PlayerDataManager.Instance.Current.gardens_II;
			data.listBuildingProgress2 = PlayerDataManager.Instance.Current.listBuildingProgress_II;

			data.displayName = GetSocial.User.DisplayName;
			data.avatarUrl = GetSocial.User.AvatarUrl;

			data.level = PlayerDataManager.Instance.Current.Level;
			data.totalRating = PlayerDataManager.Instance.Current.totalRating;
			data.getSocialId = GetSocial.User.Id;
			data.lastGarden = GameUtils.GetLastGarden();
			data.totalDog = PlayerDataManager.Instance.Current.totalcats;
			data.currentSpaceLoading = PlayerDataManager.Instance.Current.currentSpaceLoading;

			string datastr = JsonUtility.ToJson(data);

			// The full snapshot replaces getsocial_user/{id}; the write is not awaited.
			dataReference.Child(GETSOCIAL_USER_DB).Child(GetSocial.User.Id).SetRawJsonValueAsync(datastr);

			//Save to basic info
			FriendInfo basic = new FriendInfo();
			basic.avatarUrl = data.avatarUrl;
			basic.displayName = data.displayName;
			basic.getSocialId = data.getSocialId;
			basic.lastGarden = data.lastGarden;
			basic.level = data.level;
			basic.totalDog = data.totalDog;
			basic.totalRating = data.totalRating;
			string basicStr = JsonUtility.ToJson(basic);
			dataReference.Child(BASIC_INFO_DB).Child(GetSocial.User.Id).SetRawJsonValueAsync(basicStr); 
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	#region GET VISITOR
	public void FetchPlayerDataGetsocialFromId(string id, Action<FriendData> onComplete = null)
	{
		Debug.Log("[FirebaseManager] -  GetPlayerDataFromId: " + id);
		// Clearing the flag and data first makes the coroutine below wait for this fetch instead
		// of seeing a previous player's data.
		isGetDataGetsocialFinish = false;
		friendPlayerData = null;

		Query databaseQuery = FirebaseDatabase.DefaultInstance.GetReference(GETSOCIAL_USER_DB).Child(id);
		databaseQuery.GetValueAsync().ContinueWith(task =>
		{
			// On a faulted task friendPlayerData stays null, yet the flag is still set so the
			// coroutine stops waiting and shows the not-ready alert.
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				string datastr = task.Result.GetRawJsonValue();

				friendPlayerData = JsonUtility.FromJson<FriendData>(datastr);

				if (onComplete != null)
				{
					onComplete(friendPlayerData);
				}
			}

			isGetDataGetsocialFinish = true;
		});

		StartCoroutine(FetchFirbaseDataGetsocial());
	}

	IEnumerator FetchFirbaseDataGetsocial()
	{
		yield return new WaitForEndOfFrame();
		float time = 0f;
		Debug.Log("FetchFirbaseDataGetsocial..................................");
		// Polls once per frame, summing frame times, until the query finishes or three seconds
		// pass; at 60 fps that is about 180 frames.
		while (isGetDataGetsocialFinish == false && time < 3f)
		{
			time += Time.deltaTime;
			yield return null;
		}

		// Staying under three seconds means the loop ended because the fetch finished.
		if (time < 3f)
		{
			Debug.Log("FetchFirbaseDataGetsocial.................................. DONE!");
		}
		else
		{
			Debug.Log("FetchFirbaseDataGetsocial.................................. TIME OVER!");
		}

		GetSocialUi.CloseView();

		// Null here means a failed read or a timeout; the UI is hidden, the dialog is closed and
		// locked, and the callback, used for both alert buttons, restores the UI and reopens the
		// dialog.
		if (friendPlayerData == null)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true, true);

			Action callback = () =>
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
				DialogVisitorAndFriendController.Instance.EnableOpen();
			};
			DialogVisitorAndFriendController.Instance.CloseDialog();
			DialogVisitorAndFriendController.Instance.DisableOpen();
			AppManager.ShowAlert("Oops", "This person's house is not ready for a visit yet.", callback, callback, string.Empty, -9999, "overlay");
		}
		else
		{
			yield return new WaitForSeconds(0.5f);

			// The visited player's saved space picks the scene: WooferDelta loads
			// State_FriendZone, any other value loads State_FriendZone_II.
			if (friendPlayerData.currentSpaceLoading == NameOfSpace.WooferDelta.ToString())
			{
				NewLoadingScreenBehaviour.Instance.LoadScene("State_FriendZone", 50);
			}
			else
			{
				NewLoadingScreenBehaviour.Instance.LoadScene("State_FriendZone_II", 50);
			}
		}
	}
	#endregion

	//THIS FUNCTION RUN WHEN I VISIT OTHER PLAYER
	public void SubmitReview(string otherId, VisitorReview review)
	{
		try
		{
			if (!string.IsNullOrEmpty(GetSocial.User.Id))
			{
				string myid = GetSocial.User.Id;

				string reviewStr = JsonUtility.ToJson(review);

				if (string.IsNullOrEmpty(myid) || string.IsNullOrEmpty(otherId))
				{
					return;
				}

				// Writing at review/{otherId}/{myid} replaces this visitor's earlier review of the
				// same host rather than adding another; any exception is discarded without
				// logging.
				FirebaseDatabase.DefaultInstance.GetReference(REVIEW_DATA_DB).Child(otherId).Child(myid).SetRawJsonValueAsync(reviewStr);
			}
		}
		catch
		{

		}
	}

	//THIS FUNCTION SEE ALL OTHER VISIT
	public void GetAllReview()
	{
		if (isGetAllReviewDone)
		{
			return;
		}
		isGetAllReviewDone = false;
		string myid = GetSocial.User.Id;
		// Each child key under review/{myid} is a visitor id whose value is that visitor's review.
		Query databaseQuery = FirebaseDatabase.DefaultInstance.GetReference(REVIEW_DATA_DB).Child(myid);
		databaseQuery.GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				// List and total are rebuilt from scratch on every successful fetch.
				listVisitorReview.Clear();
				PlayerDataManager.Instance.Current.totalRating = 0;
				try
				{
					string datastr = task.Result.GetRawJsonValue();

					// A node with no reviews yields null raw JSON, leaving the list empty and the
					// total at zero.
					if (datastr != null)
					{
						Dictionary<string, object> dataReceive = (Dictionary<string, object>)Json.Deserialize(datastr);

						foreach (var item in dataReceive)
						{
							VisitorReview vr = new VisitorReview((IDictionary<string, object>)item.Value);
							listVisitorReview.Add(vr);

							// Visitors not yet in listIdVisitorSeen are counted as new; this
							// counter is reset only in GetSuggestFriend.
							if (!PlayerDataManager.Instance.Current.listIdVisitorSeen.Contains(vr.getSocialId))
							{
								numberOfNewVisitor++;
							}
						}

						PlayerDataManager.Instance.Current.totalRating = GetTotalRating(listVisitorReview);
						PlayerDataManager.Instance.Save();
					}

					// Reached only when parsing succeeded, so after an exception the flag stays
					// false and the next call fetches again.
					isGetAllReviewDone = true;
					ReCheckReviewer();
				}
				catch (Exception e)
				{
					Debug.Log(e.ToString());
				}
			}
		});
	}

	/// <summary>
	/// Kept in a field so the one-shot timer stays referenced until it fires; each ReCheckReviewer
	/// call replaces it.
	/// </summary>
	private Timer reviewTimer;
	void ReCheckReviewer()
	{
		// Due in 600000 ms, which is ten minutes, with an infinite period, so it fires once and
		// clears the flag, letting the next GetAllReview fetch again.
		reviewTimer = new Timer(_ => EnableCheckReview(), null, 600000, Timeout.Infinite);
	}

	public void EnableCheckReview()
	{
		isGetAllReviewDone = false;
	}

	/// <summary>
	/// Plain sum of each rating; ratings 5, 4 and 3 give 12, and an empty list gives 0.
	/// </summary>
	public int GetTotalRating(List<VisitorReview> listReview)
	{
		int sum = 0;
		for (int i = 0; i < listReview.Count; i++)
		{
			sum += listReview[i].rating;
		}
		return sum;
	}

	public void RegistEventNewReviewAdded()
	{
	}

	/// <summary>
	/// Matches Firebase's ValueChanged handler signature; a database error is logged and the
	/// callback skipped.
	/// </summary>
	void HandleNewReviewAdded(object sender, ValueChangedEventArgs e)
	{
		Debug.Log("HandleNewReviewAdded=========");
		if (e.DatabaseError != null)
		{
			Debug.LogError(e.DatabaseError.Message);
			return;
		}

		if (onNewReviewAdded != null)
		{
			onNewReviewAdded();
		}
	}

	public void ClearAllReview()
	{
		string id = GetSocial.User.Id;
		if (string.IsNullOrEmpty(id))
		{
			return;
		}

		// The remote delete is not awaited, while the local list clears at once; totalRating in
		// player data is left unchanged.
		FirebaseDatabase.DefaultInstance.GetReference(REVIEW_DATA_DB).Child(id).RemoveValueAsync();
		listVisitorReview.Clear();
	}
	#region CONTROL FRIEND
	public List<FriendInfo> listSuggestFriend;
	public void GetAllFriend()
	{
		if (isGetAllFriendDone)
		{
			return;
		}
		isGetAllFriendDone = false;
		listFriendInfo.Clear();
		List<string> listFriendID = PlayerDataManager.Instance.Current.listFriendId;
		// Counts outstanding reads; with three friends each completion takes it 3 to 2 to 1 to 0,
		// and only the last one sets the done flag.
		int pendingFriend = listFriendID.Count;

		foreach (string idFriend in listFriendID)
		{
			Debug.Log("FRIEND ID:  " + idFriend);
			Query databaseQuery = FirebaseDatabase.DefaultInstance.GetReference(BASIC_INFO_DB).Child(idFriend);
			databaseQuery.GetValueAsync().ContinueWith(task =>
			{
				if (task.IsFaulted)
				{
				}
				else if (task.IsCompleted)
				{
					string datastr = task.Result.GetRawJsonValue();

					Dictionary<string, object> temp = (Dictionary<string, object>)Json.Deserialize(datastr);

					Debug.Log("DATA: " + datastr);

					FriendInfo fi = new FriendInfo((IDictionary<string, object>)temp);
					listFriendInfo.Add(fi);
				}

				// Interlocked keeps the count exact when continuations finish at the same time; it
				// also runs for faulted reads, so one failure does not block the flag.
				if (Interlocked.Decrement(ref pendingFriend) == 0)
				{
					isGetAllFriendDone = true;
				}
			});
		}
	}

	public void GetOneFriendById(string id)
	{
		isGetOneFriendDone = false;
		frienInfo = null;

		Query databaseQuery = FirebaseDatabase.DefaultInstance.GetReference(BASIC_INFO_DB).Child(id);
		databaseQuery.GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				string datastr = task.Result.GetRawJsonValue();

				Dictionary<string, object> temp = (Dictionary<string, object>)Json.Deserialize(datastr);

				Debug.Log("DATA: " + datastr);

				frienInfo = new FriendInfo((IDictionary<string, object>)temp);
				// Also appended to listFriendInfo, so calling again with the same id adds a
				// duplicate entry.
				listFriendInfo.Add(frienInfo);
			}

			// Set on faulted reads too, in which case frienInfo stays null.
			isGetOneFriendDone = true;
		});
	}

	public int numberOfNewVisitor = 0;
	public bool isGetSuggestFriendDone = false;
	public void GetSuggestFriend()
	{
		if (isGetSuggestFriendDone)
		{
			return;
		}
		numberOfNewVisitor = 0;
		isGetSuggestFriendDone = false;

		if (listSuggestFriend == null)
		{
			listSuggestFriend = new List<FriendInfo>();
		}

		listSuggestFriend.Clear();

		// Returns at most ten profiles in the database's default key order; removing existing
		// friends and the player can leave fewer.
		Query databaseQuery = FirebaseDatabase.DefaultInstance.GetReference(BASIC_INFO_DB).LimitToFirst(10);
		databaseQuery.GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				string datastr = task.Result.GetRawJsonValue();
				Dictionary<string, object> temp = (Dictionary<string, object>)Json.Deserialize(datastr);

				foreach (var item in temp)
				{
					FriendInfo fi = new FriendInfo((IDictionary<string, object>)item.Value);

					if (!PlayerDataManager.Instance.Current.listFriendId.Contains(fi.getSocialId) &&
						fi.getSocialId != GetSocial.User.Id)
					{
						listSuggestFriend.Add(fi);
					}
				}

				isGetSuggestFriendDone = true;
				ResetSuggestFriend();
			}
		});
	}

	private Timer suggestFriendTimer;
	void ResetSuggestFriend()
	{
		// Same one-shot ten-minute pattern as ReCheckReviewer, clearing the suggestion flag so the
		// next call queries again.
		suggestFriendTimer = new Timer(_ => EnableCheckSuggestFriend(), null, 600000, Timeout.Infinite);
	}

	void EnableCheckSuggestFriend()
	{
		isGetSuggestFriendDone = false;
	}

	public void GetOldComment(string otherID, Action<string> success)
	{
		string myid = GetSocial.User.Id;
		// Reads the current player's earlier comment on otherID's garden.
		Query databaseQuery = FirebaseDatabase.DefaultInstance.GetReference(REVIEW_DATA_DB).Child(otherID).Child(myid).Child("comment");
		databaseQuery.GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
			}
			else if (task.IsCompleted)
			{
				string datastr = task.Result.GetRawJsonValue();
				// Raw JSON of a string value is quoted; every double quote is stripped, so "\"Nice
				// place\"" becomes Nice place, and a missing comment becomes an empty string. On a
				// faulted read the callback is never invoked.
				datastr = datastr == null ? string.Empty : datastr.Replace("\"", string.Empty);
				success(datastr);
			}
		});
	}

	#endregion

}
