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
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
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
        public float TimeScale { get; set; } = 1f;
        public float MixDuration { get; set; }
        public float AnimationEnd => Animation.Duration;
        public bool IsComplete => TrackTime >= AnimationEnd;
        public TrackEntry Next => next;

        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Complete;

        // Spine events are keyed in the missing art, so none is ever raised; handlers are only held.
        AnimationState.TrackEntryEventDelegate onEvent;
        public event AnimationState.TrackEntryEventDelegate Event { add => onEvent += value; remove => onEvent -= value; }

        internal void Fire(int kind)
        {
            (kind == 0 ? Start : kind == 1 ? Interrupt : kind == 2 ? End : Complete)?.Invoke(this);
        }

        public override string ToString() => Animation == null ? "<none>" : Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Queue<Action> queue = new Queue<Action>();
        bool draining;

        public AnimationState(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; }
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start, Interrupt, End, Complete;

        // See TrackEntry.Event: no event keys without the art.
        TrackEntryEventDelegate onEvent;
        public event TrackEntryEventDelegate Event { add => onEvent += value; remove => onEvent -= value; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            SetAnimation(trackIndex, Data.FindAnimation(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null)
            {
                Queue(current, 1);
                Queue(current, 2);
            }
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
            entry.MixDuration = mixDuration;
            entry.TrackEnd = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;
            Queue(current, 2);
            Drain();
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        // Advances every track: Complete when an animation reaches its end (each loop), then the queued entry takes over.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float dt = delta * current.TimeScale;
                if (current.Delay > 0f)
                {
                    current.Delay -= dt;
                    if (current.Delay > 0f) continue;
                    dt = -current.Delay;
                    current.Delay = 0f;
                }
                float last = current.TrackTime, time = last + dt, d = current.Animation.Duration;
                current.TrackTime = time;
                if (current.Loop ? d <= 0f || (int)(time / d) > (int)(last / d) : time >= d && (last < d || !current.completed))
                {
                    current.completed = true;
                    Queue(current, 3);
                }
                TrackEntry next = current.next;
                if (next != null && time >= next.Delay)
                {
                    next.TrackTime = (time - next.Delay) * next.TimeScale;
                    next.Delay = 0f;
                    current.next = null;
                    Queue(current, 2);
                    SetCurrent(next);
                }
                else if (time >= current.TrackEnd)
                {
                    tracks[i] = null;
                    Queue(current, 2);
                }
            }
            Drain();
        }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop) =>
            new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };

        void SetCurrent(TrackEntry entry)
        {
            while (tracks.Count <= entry.TrackIndex) tracks.Add(null);
            tracks[entry.TrackIndex] = entry;
            Queue(entry, 0);
        }

        void Queue(TrackEntry entry, int kind) => queue.Enqueue(() =>
        {
            entry.Fire(kind);
            (kind == 0 ? Start : kind == 1 ? Interrupt : kind == 2 ? End : Complete)?.Invoke(entry);
        });

        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (queue.Count > 0) queue.Dequeue()();
            }
            finally
            {
                draining = false;
            }
        }
    }
}
