/// <summary>
/// Sound effect ids of the garden buildings (indexes of SoundController.audioClips, see GameConsts).
/// </summary>
public static class SoundEffect
{
    public const int BUILDING_LEVELUP = GameConsts.DEFAULT_SOUND_SIMULATION_NEWUPGRADEDECORATION;
}
