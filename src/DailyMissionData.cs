using System;
using UnityEngine;

// One daily mission: the config entry, and (as PlayerData.dailyMissionData) the player's progress on it.
[Serializable]
public class DailyMissionData
{
    public int id;
    public string idString;
    public DailyMissionType missionType;
    public int quantity;
    public int progress;
    public bool isFinish;
    public DailyMissionRewardType rewardType;
    public int numRewward;
    public DailyMissionButtonType buttonType;
    public string textInActionButton;
    public Sprite sprItemCollect;
}
