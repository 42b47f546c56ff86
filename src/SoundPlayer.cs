using UnityEngine;

/// <summary>
/// Plays its sound when something reaches it (a goal icon candies fly to).
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public int soundId = GameConsts.DEFAULT_SOUND_GIFT_COLLECT;
    public bool randomPitch = false;

    public void PlaySound()
    {
        Singleton<SoundController>.Instance.playSound(soundId, randomPitch);
    }
}
