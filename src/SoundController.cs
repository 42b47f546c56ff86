/*
 * Plays music and sound effects through AudioSources that Start adds to this object. Those sources
 * are one looping main background source, a growing list of looping extra background sources
 * (three at first), one for candy drops and one for one-shot effects. Clips are picked by index
 * into audioClips. Music changes run through fade coroutines that later calls may cancel with
 * StopAllCoroutines. IsPause blocks new main music and effects, and the GameSetting music and
 * sound flags decide whether anything actually plays. Calls made before Start find the sources
 * still null.
 */
using UnityEngine;
using System.Collections;
using System;
using Dormedex.Ugui;
using System.Collections.Generic;

public class SoundController : Singleton<SoundController>
{
    public List<AudioClip> audioClips;

    // audioSource for background music
    AudioSource audioSourceBackground;

    // audioSource for sound effect 
    AudioSource audioSourceCandyDrop;
    AudioSource mAudioSource;
    const string TAG = "[SoundController] ";
    List<AudioSource> listAudioSourceForOtherBM;
    private AudioClip bgmPlaying;
    Coroutine backgrounFadeOut;

    /// <summary>
    /// Set by PauseSounds and cleared by ResumeSounds.
    /// </summary>
    protected bool IsPause = false;

    private bool enableEnviromentSound = true;


    void Start()
    {
        audioSourceBackground = createAudioSource();
        audioSourceBackground.loop = true;
        listAudioSourceForOtherBM = new List<AudioSource>();

        for (int i = 0; i < 3; i++)
        {
            AudioSource audioSource = createAudioSource();
            audioSource.loop = true;
            listAudioSourceForOtherBM.Add(audioSource);
        }
        audioSourceCandyDrop = createAudioSource();
        // audioClips needs at least five entries, or Start throws here.
        audioSourceCandyDrop.clip = audioClips[4];

        mAudioSource = createAudioSource();
    }


    #region Play/stop background music
    // play background music
    public void playBackgroundMusic(int index, bool loop = true, bool IsReload = false)
    {
        if (IsPause == true)
            return;
        // stop current playing
        if (audioSourceBackground.clip != audioClips[index] || IsReload)
        {
            // This cancels every coroutine on the component, including pending fades, delay loops
            // and the environment sound loop.
            StopAllCoroutines();
            if (audioSourceBackground.clip == audioClips[index])
                audioSourceBackground.Stop();
            // Fades the current volume to 0 over about 0.8 seconds, then swaps the clip; with
            // music disabled the clip is assigned but not played.
            StartCoroutine(fadeOut(audioSourceBackground, 0.8f, () =>
            {
                audioSourceBackground.clip = audioClips[index];

                if (GameSetting.Instance.MusicEnable)
                {
                    audioSourceBackground.loop = loop;
                    audioSourceBackground.volume = 1;
                    audioSourceBackground.Play();
                }
            }));
        }
    }

    /// <summary>
    /// Unlike playBackgroundMusic, the clip plays once per cycle: after it ends, _delayAfterDone
    /// waits, restarts it with a fade-in, and repeats.
    /// </summary>
    public void playBackgroundMusicDelayLoop(int index, bool IsReload = false)
    {
        if (audioSourceBackground.clip != audioClips[index] || IsReload)
        {
            StopAllCoroutines();
            StartCoroutine(fadeOut(audioSourceBackground, 0.8f, () =>
            {
                audioSourceBackground.clip = audioClips[index];

                if (GameSetting.Instance.MusicEnable)
                {
                    audioSourceBackground.Stop();
                    StartCoroutine(_delayAfterDone(audioSourceBackground, 2f));
                }
            }));
        }
    }

    /// <summary>
    /// Each cycle yields a nested call of itself, so the loop lasts until coroutines are stopped or
    /// MusicEnable is off when a cycle begins.
    /// </summary>
    IEnumerator _delayAfterDone(AudioSource audioSource, float timeDelay = 2f)
    {
        if (GameSetting.Instance.MusicEnable)
        {
            while (audioSource.isPlaying)
            {
                yield return null;
            }
            yield return new WaitForSeconds(timeDelay);
            audioSource.volume = 0;
            audioSource.loop = false;
            audioSource.Play();
            yield return fadeIn(audioSource, 0.8f, () =>
            {
            }, 1);
            yield return _delayAfterDone(audioSource, timeDelay);
        }
    }

    public AudioSource playBackgroundMusic2(int index)
    {
        // Targets volume 0.5 rather than silence, so the main music and playing extras are
        // lowered, not stopped.
        fadeOutAllBM(0.5f, true);
        // Uses the first extra source that is not playing; any playing source met earlier with the
        // same clip is muted but keeps running.
        foreach (AudioSource audioSource in listAudioSourceForOtherBM)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.clip = audioClips[index];
                if (GameSetting.Instance.MusicEnable)
                {
                    audioSource.volume = 1;
                    if (!IsPause)
                        audioSource.Play();
                }
                return audioSource;
            }
            else if (audioSource.clip == audioClips[index])
            {
                audioSource.volume = 0;
            }
        }
        // Every source was busy, so a new looping source is added and the list grows by one.
        AudioSource audioSourceNew = createAudioSource();
        audioSourceNew.clip = audioClips[index];
        audioSourceNew.loop = true;

        if (GameSetting.Instance.MusicEnable && !IsPause)
            audioSourceNew.Play();

        listAudioSourceForOtherBM.Add(audioSourceNew);
        return audioSourceNew;
    }

    public bool isPlayOtherBM()
    {
        foreach (AudioSource audioSource in listAudioSourceForOtherBM)
        {
            if (audioSource.isPlaying)
                return true;
        }
        return false;
    }

    public void fadeOutAllBM(float volume = 0f, bool isFadeOutMainBM = true)
    {
        if (isFadeOutMainBM)
            StartCoroutine(fadeOut(audioSourceBackground, 0.8f, null, volume));
        foreach (AudioSource audioSource in listAudioSourceForOtherBM)
        {
            if (audioSource.clip != null && audioSource.isPlaying)
                StartCoroutine(fadeOut(audioSource, 0.8f, null, volume));
        }
    }

    /// <summary>
    /// Lowers volume linearly at startingVolume/duration per second; from 1 over 0.8 s that is 1.25
    /// per second, reaching a 0.5 target after about 0.4 s. If volume is already at or below the
    /// target, the callback runs at once.
    /// </summary>
    IEnumerator fadeOut(AudioSource audioSource, float duration, Action onComplete, float volume = 0f)
    {
        float startingVolume = 0;
        if (audioSource != null)
            startingVolume = audioSource.volume;

        while (audioSource != null && audioSource.volume > volume)
        {
            audioSource.volume -= Time.deltaTime * startingVolume / duration;
            yield return null;
        }

        AppManager.SafeCall(onComplete);
    }

    /// <summary>
    /// Always restarts from 0 and rises at 1/duration per second; with music disabled the volume
    /// stays 0 and the callback runs immediately.
    /// </summary>
    IEnumerator fadeIn(AudioSource audioSource, float duration, Action onComplete, float volume = 1f)
    {
        float speed = 1f;
        if (audioSource != null)
            audioSource.volume = 0;
        if (GameSetting.Instance.MusicEnable)
        {
            while (audioSource != null && audioSource.volume < volume)
            {
                audioSource.volume += Time.deltaTime * speed / duration;
                yield return null;
            }
        }

        AppManager.SafeCall(onComplete);
    }

    // stop background music
    public void stopBackgroundMusic()
    {
        audioSourceBackground.Stop();
    }

    public void stopBackgroundMusicMatch3()
    {
        // Cancelling coroutines first keeps a pending fade callback from starting the music again
        // after the stop.
        StopAllCoroutines();
        stopBackgroundMusic();
    }

    // stop background2 music
    public void stopBackgroundMusic2()
    {
        if (listAudioSourceForOtherBM != null)
        {
            for (int i = 0; i < listAudioSourceForOtherBM.Count; i++)
            {
                if (listAudioSourceForOtherBM[i] != null)
                    listAudioSourceForOtherBM[i].Stop();
            }
        }
    }

    public void PauseSounds()
    {
        audioSourceBackground.Pause();

        for (int i = 0; i < listAudioSourceForOtherBM.Count; i++)
        {
            listAudioSourceForOtherBM[i].Pause();
        }

        IsPause = true;
    }

    public void ResumeSounds()
    {
        audioSourceBackground.UnPause();

        for (int i = 0; i < listAudioSourceForOtherBM.Count; i++)
        {
            listAudioSourceForOtherBM[i].UnPause();
        }

        IsPause = false;
    }

    /// <summary>
    /// Remembers the current clip and fades it out over one second before pausing;
    /// resumeBackgroundMusic or backToBackgroundMusic cancel that fade.
    /// </summary>
    public void pauseBackgroundMusic()
    {
        bgmPlaying = audioSourceBackground.clip;
        backgrounFadeOut = StartCoroutine(fadeOut(audioSourceBackground, 1, () =>
        {
            audioSourceBackground.Pause();
        }));
    }

    public void resumeBackgroundMusic()
    {
        if (backgrounFadeOut != null)
            StopCoroutine(backgrounFadeOut);
        if (GameSetting.Instance.MusicEnable)
            audioSourceBackground.volume = 1;
        // Unpauses when the clip is unchanged; if another clip was assigned meanwhile, it plays
        // from the start.
        if (audioSourceBackground.clip == bgmPlaying)
            audioSourceBackground.UnPause();
        else
            audioSourceBackground.Play();
    }

    /// <summary>
    /// Same as resumeBackgroundMusic but leaves volume as the fade left it, so a partly faded track
    /// resumes quieter.
    /// </summary>
    public void backToBackgroundMusic()
    {
        if (backgrounFadeOut != null)
            StopCoroutine(backgrounFadeOut);
        if (audioSourceBackground.clip == bgmPlaying)
            audioSourceBackground.UnPause();
        else
            audioSourceBackground.Play();
    }
    #endregion

    public void playSoundCandyDrop()
    {
        if (!GameSetting.Instance.SoundEnable)
            return;

        // A drop sound is not restarted while one is playing, so rapid drops do not stack.
        if (!audioSourceCandyDrop.isPlaying)
        {
            audioSourceCandyDrop.Play();
        }
    }

    public void playSoundMatch3()
    {
        // Integer Random.Range excludes the upper bound, so this picks clip 6 to 10.
        playSound(UnityEngine.Random.Range(6, 11), false);
    }

    public void playDialogSound()
    {
        playSound(17, false);
    }

    public void playButtonSound()
    {
        playSound(62, false);
    }

    public void playSound(int index, bool randomPitch = false)
    {
        if (IsPause)
            return;
        if (!GameSetting.Instance.SoundEnable)
            return;
        if (randomPitch)
        {
            // The pitch stays on mAudioSource until the next playSound call resets it.
            mAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.5f);
        }
        else
        {
            mAudioSource.pitch = 1f;
        }

        // PlayOneShot lets several effects overlap on this single source.
        mAudioSource.PlayOneShot(audioClips[index], 1f);
    }

    private AudioSource createAudioSource()
    {
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;

        return audioSource;
    }

    public void playEnviromentSound()
    {
        // Each call starts another loop; the flag is shared, so a stop followed by a play within
        // one wait leaves the old loop running too.
        enableEnviromentSound = true;
        StartCoroutine(_EnviromentSoundProcess());
    }

    public void stopEnviromentSound()
    {
        enableEnviromentSound = false;
    }

    private IEnumerator _EnviromentSoundProcess()
    {
        int min = 48;
        int max = 51;
        int rand = 0;
        while (enableEnviromentSound)
        {
            // Picks clip 48 to 50, then waits 10 to 14 whole seconds; playSound still applies the
            // pause and SoundEnable checks.
            rand = UnityEngine.Random.Range(min, max);
            playSound(rand);
            yield return new WaitForSeconds(UnityEngine.Random.Range(10, 15));
        }
    }
}
