/// <summary>
/// Background music ids (indexes of SoundController.audioClips, see GameConsts).
/// </summary>
public static class MUSIC
{
    public const int PUZZLE_GAME_WIN = GameConsts.DEFAULT_SOUND_MEOW_WAR_BACKGROUND;
}
