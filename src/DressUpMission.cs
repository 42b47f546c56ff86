using System;

// A "dress a dog in this outfit" daily mission: the clothes to wear, the level it opens at and its diamond reward.
[Serializable]
public class DressUpMission
{
    public int id;
    public int requiredLevel;
    public int diamondReward;
    public DailyMissionCloth[] clothes;
}
