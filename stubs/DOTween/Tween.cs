// Stand-in for DOTween (DG.Tweening): the tween types (Tween, Tweener, Sequence), the eases and loop types, and the
// manager that plays every tween on the engine stand-in's frame loop (EngineLoop.FrameUpdate, Time.deltaTime).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a subset of DOTween's eases is here. Families such as Sine, Expo, Circ, Elastic and
    /// Bounce are absent, so code that uses them will not compile against this stub.
    /// </summary>
    public enum Ease
    {
        Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InBack, OutBack, InOutBack
    }

    /// <summary>
    /// Only Restart and Yoyo exist here, unlike DOTween, which also has LoopType.Incremental.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    /// A tween or sequence: delay, loops, ease, callbacks and its state, played by the manager below.
    public abstract class Tween
    {
        const double Eps = 1e-5;
        public float timeScale = 1f;
        public object id;
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete, onKill;
        internal Sequence parent;
        internal bool autoKill = true, playing = true, killed, started, delayDone, complete;
        double delayElapsed, elapsed;

        internal Tween(Ease defaultEase) { ease = defaultEase; TweenManager.Add(this); }

        /// One loop of the tween at eased position e (0..1, beyond for Back eases) in loop number loop.
        internal abstract void Render(float e, int loop);
        internal virtual void Startup() { }
        internal virtual void KillChildren() { }
        internal double FullDuration => duration * (loops < 0 ? 1 : Math.Max(1, loops));

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// Goes to a time (delay excluded) over all loops; says whether the tween reached its end.
        internal bool Goto(double full, bool callbacks)
        {
            if (!started) { started = true; Startup(); }
            elapsed = full;
            int n = loops < 0 ? -1 : Math.Max(1, loops);
            bool end = n > 0 && full >= duration * n - Eps;
            int loop; double pos;
            if (end) { loop = n - 1; pos = duration; }
            else if (duration <= 0) { loop = 0; pos = 0; }
            else { loop = (int)Math.Floor(full / duration); pos = full - loop * duration; }
            float t = duration > 0 ? (float)(pos / duration) : 1f;
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            Render(Eases.Evaluate(ease, back ? 1f - t : t), loop);
            if (!end) complete = false;
            else if (!complete) { complete = true; if (callbacks) Call(onComplete); }
            return end;
        }

        /// One frame of a tween that is not in a sequence.
        internal void Update(float dt)
        {
            if (killed || !playing) return;
            if (TargetGone) { DoKill(false); return; }
            dt *= timeScale;
            if (!delayDone)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = (float)(delayElapsed - delay); delayDone = true;
            }
            if (Goto(elapsed + dt, true)) { playing = false; if (autoKill && !killed) DoKill(false); }
        }

        internal void DoKill(bool completeFirst)
        {
            if (killed) return;
            if (completeFirst && !complete && loops >= 0 && !TargetGone) { delayDone = true; Goto(FullDuration, true); }
            if (killed) return;
            killed = true; playing = false;
            KillChildren();
            TweenManager.Remove(this);
            Call(onKill);
        }

        internal static void Call(TweenCallback callback) { if (callback != null) EngineLoop.Safe(() => callback()); }
    }

    /// A tween of one value: the start value is taken when the tween starts (after its delay).
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(Func<Action<float>> setup, float duration, object target) : base(Ease.OutQuad)
        {
            this.setup = setup; this.duration = duration; this.target = target;
        }

        internal override void Startup() { if (!TargetGone) apply = setup(); }
        internal override void Render(float e, int loop) { if (apply != null && !TargetGone) apply(e); }

        /// A tween from the getter's value at start to end, with lerp(start, end, e).
        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, object target)
            => new Tweener(() => { T start = getter(); return e => setter(e == 1f ? end : lerp(start, end, e)); }, duration, target);
    }

    /// A timeline of tweens and intervals.
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        internal float lastInsert;
        float lastPos;
        int lastLoop = -1;

        internal Sequence() : base(Ease.Linear) { }

        internal void Place(float at, Tween t)
        {
            if (t == null || t.parent != null) return;
            t.parent = this; t.autoKill = false;
            if (t.loops < 0) t.loops = 1;
            at += t.delay; t.delay = 0; t.delayDone = true;
            lastInsert = at;
            items.Add((at, t));
            duration = Math.Max(duration, at + (float)t.FullDuration);
        }

        internal override void Render(float e, int loop)
        {
            float pos = Mathf.Clamp01(e) * duration;
            var ordered = items.Select((x, i) => (x.at, x.tween, i)).OrderBy(x => x.at).ThenBy(x => x.i).ToList();
            if (loop != lastLoop && lastLoop >= 0 && loopType == LoopType.Restart)
            {
                for (int k = ordered.Count - 1; k >= 0; k--) if (ordered[k].tween.started) ordered[k].tween.Goto(0, false);
                lastPos = 0;
            }
            lastLoop = loop;
            bool forward = pos >= lastPos;
            if (!forward) ordered.Reverse();
            foreach (var (at, t, _) in ordered)
            {
                if (t.killed || (pos < at && !t.started)) continue;
                t.Goto(Math.Min(Math.Max(pos - at, 0), t.FullDuration), forward);
            }
            lastPos = pos;
        }

        internal override void KillChildren() { foreach (var x in items) { x.tween.killed = true; x.tween.playing = false; } }
    }

    /// Plays the tweens that are not in a sequence, once per frame; clears them when the engine stand-in resets.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.FrameUpdate += Tick;
            EngineLoop.ResetHooks += () => { foreach (var t in tweens) { t.killed = true; t.playing = false; } tweens.Clear(); };
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);
        internal static List<Tween> All => tweens.Where(t => !t.killed && t.parent == null).ToList();

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in All) t.Update(dt);
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                    {
                        float u = t * 2;
                        if (u < 1) return 0.5f * u * u * ((s2 + 1) * u - s2);
                        u -= 2; return 0.5f * (u * u * ((s2 + 1) * u + s2) + 2);
                    }
                default: return t;
            }
        }

        static float In(float t, int p) => (float)Math.Pow(t, p);
        static float Out(float t, int p) => 1f - (float)Math.Pow(1 - t, p);
        static float InOut(float t, int p) => t < 0.5f ? 0.5f * (float)Math.Pow(2 * t, p) : 1f - 0.5f * (float)Math.Pow(2 - 2 * t, p);
    }
}
