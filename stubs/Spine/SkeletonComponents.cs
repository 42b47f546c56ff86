// Stand-in for spine-unity's components (Spine.Unity.SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation, SkeletonGraphic), advanced on UnityEngine.Engine.Tick.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    // The skeleton's data; of the missing art only the event keys are kept: Resources/<path>.asset.json
    // { "events": [ { "animation": "attack", "name": "hit", "time": 0.5 } ] }, linked from a prefab manifest.
    public class SkeletonDataAsset : ScriptableObject
    {
        public List<SkeletonData.EventKey> events = new List<SkeletonData.EventKey>();
        SkeletonData data;

        /// <summary>
        /// The quiet flag is ignored, and the data is built from the event keys alone.
        /// spine-unity's version reads the asset's skeleton file instead; when that file is missing
        /// it returns null and logs an error unless quiet is set.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet) => data ?? (data = new SkeletonData(events));
    }

    // Advances the live skeleton components once a frame, like their Update in Unity.
    internal static class SkeletonTicker
    {
        static readonly List<Func<bool>> live = new List<Func<bool>>();
        static bool hooked;

        internal static void Add(Func<bool> tick)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.Tick += () => live.RemoveAll(t => !t());
            }
            live.Add(tick);
        }

        // Builds a skeleton and its animation state, with the initial skin.
        internal static void Build(SkeletonDataAsset asset, string skinName, ref Skeleton skeleton, ref AnimationState state)
        {
            SkeletonData data = asset != null ? asset.GetSkeletonData(false) : new SkeletonData();
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(skinName) && skinName != "default") skeleton.SetSkin(skinName);
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public bool valid;
        [NonSerialized] internal AnimationState mState;
        // Set once built; a copy made by Instantiate has none and builds its own in Awake, as in Unity.
        [NonSerialized] Func<bool> mTicker;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Awake() => Initialize(false);

        public virtual void Initialize(bool overwrite)
        {
            if (mTicker != null && !overwrite) return;
            SkeletonTicker.Build(skeletonDataAsset, initialSkinName, ref skeleton, ref mState);
            if (mTicker == null) SkeletonTicker.Add(mTicker = Tick);
            valid = true;
        }

        /// <summary>
        /// This builds no mesh each frame, unlike spine-unity's renderer. It only keeps the ticker
        /// entry until the component is destroyed.
        /// </summary>
        internal virtual bool Tick() => this != null;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public Spine.AnimationState state;
        [SerializeField] protected string _animationName;
        public bool loop;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (!valid || AnimationName == value) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            if (state == mState) return;
            state = mState;
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        // Plays an animation on track 0.
        public void SetAnimation(string animationName, bool loop)
        {
            this.loop = loop;
            _animationName = animationName;
            AnimationState.SetAnimation(0, animationName, loop);
        }

        public void Update(float deltaTime)
        {
            // Only the animation state advances. spine-unity's Update also applies the state to
            // the skeleton and updates its world transforms, which this stub never does.
            if (valid) state.Update(deltaTime);
        }

        internal override bool Tick()
        {
            if (this == null) return false;
            if (isActiveAndEnabled) Update(Time.deltaTime);
            return true;
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        Skeleton skeleton;
        Spine.AnimationState state;
        Func<bool> mTicker;

        public bool IsValid => mTicker != null;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            SkeletonTicker.Build(skeletonDataAsset, initialSkinName, ref skeleton, ref state);
            if (mTicker == null) SkeletonTicker.Add(mTicker = () =>
            {
                if (this == null) return false;
                if (isActiveAndEnabled) Update(Time.deltaTime);
                return true;
            });
        }

        public void Update(float deltaTime)
        {
            // As in SkeletonAnimation, only the state advances and nothing is applied to the
            // skeleton.
            if (IsValid) state.Update(deltaTime);
        }
    }
}
