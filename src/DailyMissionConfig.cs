using UnityEngine;

// The daily missions one is drawn from (DailyMissionItemBehaviour.config).
public class DailyMissionConfig : ScriptableObject
{
    public DailyMissionData[] dailyMissionData;
}
