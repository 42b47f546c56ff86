// The daily missions (one config entry each in DailyMissionConfig).
public enum DailyMissionType
{
    LikeFanpage,
    CollectStar,
    CreateTripped,
    UnlockChest,
    UpgradeBuilding,
    AskFriend,
    TimePlay,
    PlayBallMachine,
    PlayBalloon,
    Tweet,
    SharePic,
    PlayBeachBall,
    PlayChilli,
    PlayFirework,
    PlayGiantBiscuit,
    PlayMusicBox,
    PlaySpringBoard,
    PlaySquirrel,
    PlayTrampoline,
    UseToy,
    BuyComboCloth
}
