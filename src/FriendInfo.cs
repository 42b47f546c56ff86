/*
 * Serializable data for a visited friend: FriendData holds the full profile with two sets of
 * gardens and building progress, and FriendInfo holds the summary fields built from a dictionary
 * or a visitor review.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class FriendData
{
	public List<GardenInfo> gardens;
	public List<BuildingLevelProgress> listBuildingProgress;
	
	/// <summary>
	/// Second set of gardens, loaded by FriendZoneController when the current space is BarkleyBay.
	/// </summary>
	public List<GardenInfo> gardens2;
	public List<BuildingLevelProgress> listBuildingProgress2;
	
	public string displayName;
	public string avatarUrl;
	public int level;
	public int totalRating;
	public int totalDog;
	public string getSocialId;
    public string lastGarden;
    public string currentSpaceLoading;
}
[Serializable]
public class FriendInfo
{
	public string displayName;
	public string avatarUrl;
	public int level;
	public int totalRating;
	public int totalDog;
	public string getSocialId;
	public string lastGarden;
	
	public FriendInfo(){}
	
	/// <summary>
	/// Each value goes through ToString before parsing, so numbers boxed as long, double-free
	/// integers or strings all parse; a missing key throws KeyNotFoundException, a null value
	/// throws NullReferenceException, and non-numeric text throws FormatException.
	/// </summary>
	public FriendInfo(IDictionary<string, object> dict)
	{
		// Parse from dictionary
		level = int.Parse(dict["level"].ToString());
		totalDog = int.Parse(dict["totalDog"].ToString());
		totalRating = int.Parse(dict["totalRating"].ToString());
		lastGarden = dict["lastGarden"].ToString();
		getSocialId = dict["getSocialId"].ToString();
		avatarUrl = dict["avatarUrl"].ToString();
		displayName = dict["displayName"].ToString();
	}
	
	public FriendInfo(VisitorReview visitor)
	{
		level = visitor.level;
		// A review carries no dog or rating totals, so these start at zero and lastGarden shows
		// the loading text until real data replaces it.
		totalDog = 0;
		totalRating = 0;
		lastGarden = Singleton<GameText>.Instance.TEXT_LOADING;
		getSocialId = visitor.getSocialId;
		avatarUrl = visitor.avatarUrl;
		displayName = visitor.displayName;
	}
}
