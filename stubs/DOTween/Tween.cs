// Stand-in for DOTween's tween model (DG.Tweening.Tween/Tweener/Sequence, Ease, LoopType), run on UnityEngine.Engine.Tick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only six eases exist in this stub; DOTween's Ease enum has many more, such as the sine,
    /// cubic, elastic and bounce families in their In, Out and InOut forms.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutQuart, OutExpo, InBack, OutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal float duration, delay, delayElapsed, position, insertTime;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal object target;
        internal bool active = true, started, completeFired;
        internal Sequence parent;
        internal TweenCallback onComplete;

        // Float steps of 1/30 s add up to just under a round time: closer than this counts as there.
        internal const float Eps = 1e-4f;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Moves to `pos` seconds after the delay; returns false when the tween must be killed silently (target destroyed).
        internal bool Goto(float pos)
        {
            if (!started)
            {
                started = true;
                if (!Startup()) return false;
            }
            bool done = loops >= 0 && (duration <= 0f || pos >= duration * loops - Eps);
            int k = 0;
            float t = 0f;
            if (done) { k = Math.Max(loops, 1) - 1; t = duration; }
            else if (duration > 0f) { k = (int)((pos + Eps) / duration); t = Math.Max(pos - k * duration, 0f); }
            if (loopType == LoopType.Yoyo && k % 2 == 1) t = duration - t;
            if (!Apply(t, k)) return false;
            if (!done) completeFired = false;
            else if (!completeFired && active)
            {
                completeFired = true;
                onComplete?.Invoke();
            }
            return true;
        }

        internal abstract bool Startup();

        // Applies the value at time t (0..duration) of loop k.
        internal abstract bool Apply(float t, int k);

        internal float Eased(float t) => duration > 0f ? DOTween.Evaluate(ease, t / duration) : 1f;

        // One frame of a top-level tween.
        internal void Tick()
        {
            float dt = Time.deltaTime;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - Eps) return;
                dt = Math.Max(delayElapsed - delay, 0f);
                delayElapsed = delay;
            }
            position += dt;
            Run(() => Goto(position));
            // A finished top-level tween is always killed here, because this stub has no auto-kill
            // setting; DOTween kills on completion only while autoKill is on, which is its
            // default.
            if (active && position >= FullDuration - Eps) DoKill();
        }

        internal void Run(Func<bool> step)
        {
            bool ok;
            try { ok = step(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                ok = false;
            }
            if (!ok) DoKill();
        }

        internal void DoComplete()
        {
            if (!active || loops < 0) return;
            delayElapsed = delay;
            position = FullDuration;
            Run(() => Goto(position));
            DoKill();
        }

        internal void DoKill()
        {
            active = false;
            TweenManager.tweens.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        Func<object> getter;
        Action<object> setter;
        Func<object, float, object> lerp;
        object start, end;
        internal Func<Tweener, object> startup;

        internal Tweener() { }

        internal static Tweener Create<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.getter = () => getter();
            t.setter = v => setter((T)v);
            t.end = endValue;
            t.duration = duration;
            t.ease = Ease.OutQuad;
            t.lerp = (s, f) => lerp((T)s, (T)t.end, f);
            TweenManager.Add(t);
            return t;
        }

        internal bool TargetAlive => !(target is UnityEngine.Object o) || o != null;

        internal override bool Startup()
        {
            if (!TargetAlive) return false;
            start = startup != null ? startup(this) : getter();
            return true;
        }

        internal override bool Apply(float t, int k)
        {
            if (!TargetAlive) return false;
            setter(lerp(start, (loopType == LoopType.Incremental ? k : 0) + Eased(t)));
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        float lastLocal;
        int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        internal void Insert(float at, Tween t)
        {
            TweenManager.tweens.Remove(t);
            if (t.loops < 0) t.loops = 1;
            t.parent = this;
            t.insertTime = at;
            children.Add(t);
            duration = Math.Max(duration, at + t.delay + t.FullDuration);
        }

        internal override bool Startup() => true;

        // Updates the children whose span the play head crossed since the last update (a new Restart loop rewinds them first).
        internal override bool Apply(float t, int k)
        {
            float to = Eased(t) * duration, from = lastLocal;
            if (k != lastLoop && loopType != LoopType.Yoyo)
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    if (children[i].started && !children[i].Goto(0f)) return false;
                }
                from = 0f;
            }
            lastLoop = k;
            lastLocal = to;
            float lo = Math.Min(from, to), hi = Math.Max(from, to);
            Tween[] list = children.ToArray();
            if (to < from) Array.Reverse(list);
            foreach (Tween c in list)
            {
                if (!active) break;
                float cpos = to - c.insertTime - c.delay;
                if (c.insertTime > hi || c.insertTime + c.delay + c.FullDuration < lo || cpos < 0f && !c.started) continue;
                if (!c.Goto(Math.Max(cpos, 0f))) return false;
            }
            return true;
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.Tick += Update;
        }

        internal static void Add(Tween t)
        {
            Hook();
            tweens.Add(t);
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null) t.Tick();
            }
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.target == target)
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }
    }
}
