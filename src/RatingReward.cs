using System;

// One weekly rating reward (kept in PlayerData.currentListRatingReward for the running week).
[Serializable]
public class RatingReward
{
    public RatingRewardType rewardType;
    public int quantity;
    public string dogType;
}
