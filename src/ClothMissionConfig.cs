using UnityEngine;

// The campaign cloth missions in order (PlayerData.clothMissionIndex walks them).
public class ClothMissionConfig : ScriptableObject
{
    public ClothMission[] clothMission;
}
