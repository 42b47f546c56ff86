// Stand-in for the Spine runtime's animation tracks (Spine.AnimationState, TrackEntry, Animation, Event, EventData); the art is missing, so every animation lasts Animation.DefaultDuration.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public static float DefaultDuration = 1f;

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; set; }
        // Event keys, from the skeleton data asset.
        public List<Event> Events { get; } = new List<Event>();

        public override string ToString() => Name;
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public EventData Data { get; }
        public float Time { get; }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal bool completed;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TrackEnd { get; set; } = float.MaxValue;

        /// <summary>
        /// Complete is the only track event in this stub; Spine's TrackEntry and AnimationState
        /// also raise Start, Interrupt, End and Dispose.
        /// </summary>
        public event AnimationState.TrackEntryDelegate Complete;

        internal void Fire() => Complete?.Invoke(this);

        public override string ToString() => Animation == null ? "<none>" : Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        // Float steps of 1/30 s add up to just under a round time: closer than this counts as there.
        const float Eps = 1e-4f;
        static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<Action> queue = new List<Action>();
        bool draining;

        /// <summary>
        /// Spine's constructor takes an AnimationStateData, which holds the mix times, and its Data
        /// property returns that object; this stub takes the SkeletonData instead.
        /// </summary>
        public AnimationState(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; }
        public float TimeScale { get; set; } = 1f;

        // Raised for the animation's event keys (SkeletonDataAsset.events) as its time passes them.
        TrackEntryEventDelegate onEvent;
        public event TrackEntryEventDelegate Event { add => onEvent += value; remove => onEvent -= value; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            SetAnimation(trackIndex, Data.FindAnimation(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            SetCurrent(entry);
            Drain();
            return entry;
        }

        // Queues after the last entry of the track; delay <= 0 means "when the last one completes" (+delay).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, Data.FindAnimation(animationName), loop);
            if (last == null)
            {
                SetCurrent(entry);
                Drain();
            }
            else
            {
                while (last.next != null) last = last.next;
                last.next = entry;
                if (delay <= 0f)
                {
                    float d = last.Animation.Duration;
                    // Spine computes the delay the same way, except that it also subtracts the mix
                    // duration; this stub has no mixing, so it subtracts nothing.
                    if (d > 0f) delay += last.Loop ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
                    else delay = last.TrackTime;
                }
            }
            entry.Delay = delay;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, EmptyAnimation, false);
            // Spine also sets TrackEnd to mixDuration, but it fades the previous animation out
            // over that time; this stub has no mixing, so the previous animation stops at once.
            entry.TrackEnd = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;
            Drain();
        }

        // Advances every track: Complete when an animation reaches its end (each loop), then the queued entry takes over.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float dt = delta;
                if (current.Delay > 0f)
                {
                    current.Delay -= dt;
                    if (current.Delay > 0f) continue;
                    dt = -current.Delay;
                    current.Delay = 0f;
                }
                float last = current.TrackTime, time = last + dt, d = current.Animation.Duration;
                current.TrackTime = time;
                foreach (Event e in current.Animation.Events)
                    for (int n = Passes(e.Time, last, time, d, current.Loop); n > 0; n--) QueueEvent(current, e);
                if (current.Loop ? d <= 0f || (int)((time + Eps) / d) > (int)((last + Eps) / d) : time >= d - Eps && (last < d - Eps || !current.completed))
                {
                    current.completed = true;
                    Queue(current);
                }
                TrackEntry next = current.next;
                if (next != null && time >= next.Delay - Eps)
                {
                    next.TrackTime = Math.Max(time - next.Delay, 0f);
                    next.Delay = 0f;
                    current.next = null;
                    SetCurrent(next);
                }
                else if (time >= current.TrackEnd - Eps) tracks[i] = null;
            }
            Drain();
        }

        // How often an event key at t is passed going from last to time (each loop of a looping animation).
        static int Passes(float t, float last, float time, float d, bool loop)
        {
            bool first = last == 0f && t < Eps;
            if (!loop || d <= 0f) return (first || last < t - Eps) && time >= t - Eps ? 1 : 0;
            int n = (int)Math.Floor((time - t + Eps) / d) - (int)Math.Floor((last - t + Eps) / d);
            return first ? n + 1 : n;
        }

        void QueueEvent(TrackEntry entry, Event e) => queue.Add(() => onEvent?.Invoke(entry, e));

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop) =>
            new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };

        void SetCurrent(TrackEntry entry)
        {
            while (tracks.Count <= entry.TrackIndex) tracks.Add(null);
            tracks[entry.TrackIndex] = entry;
        }

        void Queue(TrackEntry entry) => queue.Add(entry.Fire);

        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (queue.Count > 0)
                {
                    Action a = queue[0];
                    queue.RemoveAt(0);
                    a();
                }
            }
            finally
            {
                draining = false;
            }
        }
    }
}
