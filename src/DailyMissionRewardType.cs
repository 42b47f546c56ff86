// What a daily mission gives; the value indexes DailyMissionItemBehaviour.rewardSprites.
public enum DailyMissionRewardType
{
    Coin,
    Diamond,
    UnlimitLife
}
