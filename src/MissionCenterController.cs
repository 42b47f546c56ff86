/*
 * Tracks progress on the player's current daily mission. Game events reach it through
 * EventDispatcher: RegisterListener subscribes one event for a mission type, and each handler
 * calls OnCollectItem. OnCollectItem counts the event only when that type is the current mission,
 * then refreshes the mission item. Awake clears the listener of every mission type, loads the
 * mission data from the current player data, and queues the first-time notification. Both UI
 * updates wait frame by frame for dailyMission to be assigned, so they work whichever is ready
 * first.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class MissionCenterController : Singleton<MissionCenterController>
{
	/// <summary>
	/// Set from outside this class; the progress and notification coroutines poll until it is
	/// non-null.
	/// </summary>
	public DailyMissionItemBehaviour dailyMission;

	/// <summary>
	/// The current mission's type, progress and target quantity, read in Awake.
	/// </summary>
	public DailyMissionData missionData;

	public bool IsHaveDogMission;

	public bool IsHaveClothMission;

	public MissionCenterController()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		// The event bus outlives the scene: the listeners of the garden before this one go.
		foreach (DailyMissionType type in System.Enum.GetValues(typeof(DailyMissionType)))
		{
			// Mission types with no case in RemoveListener match no switch branch and do nothing.
			this.RemoveListener(type);
		}
		// Mission data is read only after the old listeners are removed. The notification is then
		// queued and shows once dailyMission is set.
		this.missionData = PlayerDataManager.Instance.Current.dailyMissionData;
		this.ShowCurrentDailyMissionAtFirstTime();
	}

	/// <summary>
	/// Subscribes one event for each mission type, and a type with no case subscribes nothing.
	/// PlayGiantBiscuit listens to OnPlayGiantDonut and CreateTripped to OnCreateStripedCake.
	/// </summary>
	public void RegisterListener(DailyMissionType type)
	{
		switch (type)
		{
			case DailyMissionType.CollectStar:
			{
				// Each lambda captures the type argument, so the handler reports the type it was
				// registered for, whatever sender or param the event carries.
				EventDispatcher.Instance.RegisterListener(EventID.OnCollectStar, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.AskFriend:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnAskFriend, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.BuyComboCloth:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnBuyCloth, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.CreateTripped:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnCreateStripedCake, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlaySquirrel:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlaySquirrel, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.SharePic:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnSharePic, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.TimePlay:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnTimePlay, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.UnlockChest:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnUnlockChest, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.UpgradeBuilding:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnUpgradeBuilding, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.UseToy:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnUseToy, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.LikeFanpage:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnLikePage, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.Tweet:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnTweet, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayBallMachine:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayBallMachine, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayBalloon:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayBalloon, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayBeachBall:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayBeachBall, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayChilli:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayChilli, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayFirework:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayFirework, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayGiantBiscuit:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayGiantDonut, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayMusicBox:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayMusicBox, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlaySpringBoard:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlaySpringBoard, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
			case DailyMissionType.PlayTrampoline:
			{
				EventDispatcher.Instance.RegisterListener(EventID.OnPlayTrampoline, (UnityEngine.Component sender, object param) => this.OnCollectItem(type), false);
				break;
			}
		}
	}

	/// <summary>
	/// Passes null as the callback, since the lambdas built in RegisterListener are not kept
	/// anywhere. It uses the same event-to-type mapping as registration.
	/// </summary>
	public void RemoveListener(DailyMissionType type)
	{
		switch (type)
		{
			case DailyMissionType.CollectStar:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnCollectStar, null, false);
				break;
			}
			case DailyMissionType.AskFriend:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnAskFriend, null, false);
				break;
			}
			case DailyMissionType.BuyComboCloth:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnBuyCloth, null, false);
				break;
			}
			case DailyMissionType.CreateTripped:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnCreateStripedCake, null, false);
				break;
			}
			case DailyMissionType.PlaySquirrel:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlaySquirrel, null, false);
				break;
			}
			case DailyMissionType.SharePic:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnSharePic, null, false);
				break;
			}
			case DailyMissionType.TimePlay:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnTimePlay, null, false);
				break;
			}
			case DailyMissionType.UnlockChest:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnUnlockChest, null, false);
				break;
			}
			case DailyMissionType.UpgradeBuilding:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnUpgradeBuilding, null, false);
				break;
			}
			case DailyMissionType.UseToy:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnUseToy, null, false);
				break;
			}
			case DailyMissionType.LikeFanpage:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnLikePage, null, false);
				break;
			}
			case DailyMissionType.Tweet:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnTweet, null, false);
				break;
			}
			case DailyMissionType.PlayBallMachine:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayBallMachine, null, false);
				break;
			}
			case DailyMissionType.PlayBalloon:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayBalloon, null, false);
				break;
			}
			case DailyMissionType.PlayBeachBall:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayBeachBall, null, false);
				break;
			}
			case DailyMissionType.PlayChilli:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayChilli, null, false);
				break;
			}
			case DailyMissionType.PlayFirework:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayFirework, null, false);
				break;
			}
			case DailyMissionType.PlayGiantBiscuit:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayGiantDonut, null, false);
				break;
			}
			case DailyMissionType.PlayMusicBox:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayMusicBox, null, false);
				break;
			}
			case DailyMissionType.PlaySpringBoard:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlaySpringBoard, null, false);
				break;
			}
			case DailyMissionType.PlayTrampoline:
			{
				EventDispatcher.Instance.RemoveListener(EventID.OnPlayTrampoline, null, false);
				break;
			}
		}
	}

	/// <summary>
	/// Events for any mission other than the current one are ignored. Progress stops at quantity:
	/// with quantity 3, progress 2 goes to 3, and a further event leaves it at 3.
	/// </summary>
	private void OnCollectItem(DailyMissionType type)
	{
		if (this.missionData.missionType != type)
		{
			return;
		}
		if (this.missionData.progress < this.missionData.quantity)
		{
			this.missionData.progress++;
		}
		// The refresh still starts on every counted event, even when progress is capped. It runs
		// as a coroutine so it can wait for dailyMission.
		base.StartCoroutine(this._UpdatProgress());
	}

	/// <summary>
	/// Yields one frame at a time while dailyMission is null, then calls UpdateProgress(true) once.
	/// </summary>
	private System.Collections.IEnumerator _UpdatProgress()
	{
		while (this.dailyMission == null)
		{
			yield return null;
		}
		this.dailyMission.UpdateProgress(true);
		yield break;
	}

	/// <summary>
	/// Does nothing during the basic tutorial; otherwise waits for dailyMission and shows its
	/// notification.
	/// </summary>
	public void ShowCurrentDailyMissionAtFirstTime()
	{
		if (Singleton<TutorialManager>.Instance.IsInBasicTutorial)
		{
			return;
		}
		base.StartCoroutine(this._ShowDailyMisison());
	}

	private System.Collections.IEnumerator _ShowDailyMisison()
	{
		while (this.dailyMission == null)
		{
			yield return null;
		}
		this.dailyMission.ShowNotification();
		yield break;
	}

	/// <summary>
	/// ConditionalAttribute compiles calls to Test away unless the ANDROID_TESTING symbol is
	/// defined where they are made.
	/// </summary>
	[Conditional("ANDROID_TESTING")]
	public void Test()
	{
		// Posts twenty mission events, once each, with a null param. Only the event matching the
		// current mission advances progress, by one step, and only if its listener is registered.
		EventDispatcher.Instance.PostEvent(EventID.OnAskFriend, null);
		EventDispatcher.Instance.PostEvent(EventID.OnCollectStar, null);
		EventDispatcher.Instance.PostEvent(EventID.OnCreateStripedCake, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlaySquirrel, null);
		EventDispatcher.Instance.PostEvent(EventID.OnSharePic, null);
		EventDispatcher.Instance.PostEvent(EventID.OnUnlockChest, null);
		EventDispatcher.Instance.PostEvent(EventID.OnUpgradeBuilding, null);
		EventDispatcher.Instance.PostEvent(EventID.OnUseToy, null);
		EventDispatcher.Instance.PostEvent(EventID.OnTimePlay, null);
		EventDispatcher.Instance.PostEvent(EventID.OnLikePage, null);
		EventDispatcher.Instance.PostEvent(EventID.OnTweet, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayBallMachine, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayTrampoline, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlaySpringBoard, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayMusicBox, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayGiantDonut, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayFirework, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayChilli, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayBeachBall, null);
		EventDispatcher.Instance.PostEvent(EventID.OnPlayBalloon, null);
	}
}
