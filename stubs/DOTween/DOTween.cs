// Stand-in for DOTween (DG.Tweening): the DOTween entry class (value tweens, sequences, kill by id) and the
// settings and control extensions (SetEase, SetLoops, SetDelay, SetId, OnComplete, OnKill, Append/Join/Insert,
// Kill, Pause, Play, IsActive, IsPlaying).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// A tween of a float from startValue to endValue, handed to the setter.
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
            => new Tweener(() => e => setter(e == 1f ? endValue : startValue + (endValue - startValue) * e), duration, null);

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
            => Tweener.Make(getter, setter, endValue, duration, Mathf.LerpUnclamped, null);

        public static Tweener To(Func<long> getter, Action<long> setter, long endValue, float duration)
            => Tweener.Make(getter, setter, endValue, duration, (a, b, e) => (long)Math.Round(a + (double)(b - a) * e), null);

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
            => Tweener.Make(getter, setter, endValue, duration, Vector2.LerpUnclamped, null);

        /// A tween of a color's alpha only.
        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
            => new Tweener(() =>
            {
                Color c = getter();
                return e => setter(new Color(c.r, c.g, c.b, e == 1f ? endValue : c.a + (endValue - c.a) * e));
            }, duration, null);

        public static Sequence Sequence() => new Sequence();

        /// Kills the tweens whose id (or target) is targetOrId; says how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
                if (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)) { t.DoKill(complete); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && t.parent == null) t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s?.Place(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s?.Place(s.lastInsert, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s?.Place(atPosition, t); return s; }
    }

    public static class TweenExtensions
    {
        /// Kills the tween (completing it first when complete is true); a tween inside a sequence is left to it.
        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.parent == null) t.DoKill(complete); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && !t.killed && !t.complete) t.playing = true; return t; }
        public static bool IsActive(this Tween t) => t != null && !t.killed;
        public static bool IsPlaying(this Tween t) => t != null && !t.killed && t.playing;
    }
}
