/// <summary>
/// Sound effect ids of the simulation panels (indexes of SoundController.audioClips, see GameConsts).
/// </summary>
public static class SOUND
{
    public const int SFX_DONATE_RECIEVED_POP = GameConsts.DEFAULT_SOUND_SIMULATION_UFOAPPEAR;
    public const int SFX_ITEM_FANFARE = GameConsts.DEFAULT_SOUND_SIMULATION_SELLITEM;
    public const int SFX_PANELBUTTON_03 = GameConsts.DEFAULT_SOUND_BUTTON;
}
