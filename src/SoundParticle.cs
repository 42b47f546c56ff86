/*
 * Plays a random clip, when sound is enabled, in any frame where the live particle count is higher
 * than in the previous frame, treating that growth as a new emission.
 */
using UnityEngine;

public class SoundParticle : MonoBehaviour
{
    public AudioClip[] soundPlay;
    public ParticleSystem particle;
    public AudioSource sound;

    int _numberOfParticles = 10;

    void Update()
    {
        int count = particle.particleCount;
        // Detect emission
        if (count > _numberOfParticles )
        {
            if(GameSetting.Instance.SoundEnable)
                sound.PlayOneShot(soundPlay[Random.Range(0, soundPlay.Length)]);
        }
        _numberOfParticles = count;
    }
}
