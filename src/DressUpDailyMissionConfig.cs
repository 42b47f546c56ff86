using UnityEngine;

// The dress-up missions (DressUpMissionController.dressUpConfig).
public class DressUpDailyMissionConfig : ScriptableObject
{
    public DressUpMission[] dressUpMission;
}
