/// <summary>
/// Sound effect ids of the puzzle pieces (indexes of SoundController.audioClips, see GameConsts).
/// </summary>
public static class SoundID
{
    public const int HIT = GameConsts.DEFAULT_SOUND_LOCKET_HIT;
    public const int GIFT_OPEN = GameConsts.DEFAULT_SOUND_LOCKET_EXPLODE;
    public const int GIFT_CATCH = GameConsts.DEFAULT_SOUND_GIFT_FLY;
    public const int GIFT_COLLECT = GameConsts.DEFAULT_SOUND_GIFT_COLLECT;
    public const int GIFT_REWARD = GameConsts.DEFAULT_SOUND_GIFT_COLLECT;
    public const int ROCK_HIT = GameConsts.DEFAULT_SOUND_ROCK_HIT;
    public const int ROCK_BREAK = GameConsts.DEFAULT_SOUND_ROCK_BREAK;
}
