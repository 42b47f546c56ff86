// Stand-in for UnityEngine.AudioSource: no sound; it plays for the clip's (nominal) length on the game clock, or until Stop when looping.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float mVolume = 1f;
        bool mPlaying, mPaused;
        float mEndTime, mRemaining, mOneShotEndTime = float.MinValue;

        public AudioClip clip { get; set; }
        public float volume { get => mVolume; set => mVolume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Nothing reads this flag, so a source here plays only when Play is called, while Unity's
        /// source starts its clip by itself on awake.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        // The last clip given to PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying =>
            isActiveAndEnabled && !mPaused && (mPlaying && (loop || Time.time < mEndTime) || Time.time < mOneShotEndTime);

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            mPlaying = true;
            mPaused = false;
            mEndTime = Time.time + Length(clip);
        }

        public void Stop() { mPlaying = false; mPaused = false; mOneShotEndTime = float.MinValue; }

        public void Pause()
        {
            if (!mPlaying || mPaused) return;
            mPaused = true;
            mRemaining = mEndTime - Time.time;
        }

        public void UnPause()
        {
            if (!mPaused) return;
            mPaused = false;
            mEndTime = Time.time + mRemaining;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        /// <summary>
        /// The volumeScale argument is ignored, like volume, because no sound is made.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            lastOneShot = clip;
            mOneShotEndTime = System.Math.Max(mOneShotEndTime, Time.time + Length(clip));
        }

        float Length(AudioClip c) => c.length / System.Math.Max(System.Math.Abs(pitch), 0.01f);
    }
}
