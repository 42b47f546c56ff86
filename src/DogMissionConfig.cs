using UnityEngine;

// The campaign dog missions in order (PlayerData.dogMissionIndex walks them).
public class DogMissionConfig : ScriptableObject
{
    public DogMission[] dogMission;
}
