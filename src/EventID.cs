/// <summary>
/// Events of the game's event bus (EventDispatcher); the daily missions listen to them.
/// </summary>
public enum EventID
{
    OnCollectStar,
    OnAskFriend,
    OnBuyCloth,
    OnCreateStripedCake,
    OnPlaySquirrel,
    OnSharePic,
    OnTimePlay,
    OnUnlockChest,
    OnUpgradeBuilding,
    OnUseToy,
    OnLikePage,
    OnTweet,
    OnPlayBallMachine,
    OnPlayBalloon,
    OnPlayBeachBall,
    OnPlayChilli,
    OnPlayFirework,
    OnPlayGiantDonut,
    OnPlayMusicBox,
    OnPlaySpringBoard,
    OnPlayTrampoline
}
