// Stand-in for Unity's animation types: Animator (state set by Play, parameters kept), Animation, AnimationCurve
// with Keyframe (real hermite evaluation), Gradient with its keys (real evaluation). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// The state machine is not run: Play sets the current state, parameters keep what is set. No clips are
    /// loaded headless, so every state lasts one second of the stand-in's Time (normalizedTime 1 after 1 s).
    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string stateName = "";
        float stateStart, stateOffset;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            this.stateName = stateName ?? "";
            stateStart = Time.time;
            stateOffset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(stateName, stateOffset + (Time.time - stateStart) / AnimatorStateInfo.StateLength);
    }

    public struct AnimatorStateInfo
    {
        internal const float StateLength = 1f;
        readonly string name;
        internal AnimatorStateInfo(string name, float normalizedTime) { this.name = name; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        /// A state answers to its own name and to its path on the base layer ("Base Layer.name").
        public bool IsName(string n) => !string.IsNullOrEmpty(name) && (n == name || n == "Base Layer." + name);
    }

    public partial class Animation : Behaviour { }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    /// Keys kept sorted by time; between two keys a cubic hermite through their tangents (a key with an infinite
    /// tangent holds its value); before the first and after the last key the end values hold.
    [Serializable]
    public partial class AnimationCurve
    {
        Keyframe[] sorted = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get => (Keyframe[])sorted.Clone();
            set => sorted = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
        }
        public float Evaluate(float time)
        {
            var k = sorted;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (time > k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt
                 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// A new gradient is white and opaque from 0 to 1; Evaluate blends linearly between keys.
    [Serializable]
    public partial class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])colors.Clone();
            set => colors = (value ?? new GradientColorKey[0]).OrderBy(k => k.time).ToArray();
        }
        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])alphas.Clone();
            set => alphas = (value ?? new GradientAlphaKey[0]).OrderBy(k => k.time).ToArray();
        }

        public Color Evaluate(float time)
        {
            var c = Blend(colors.Select(k => (k.time, (Vector4)k.color)).ToArray(), time, Color.white);
            var a = Blend(alphas.Select(k => (k.time, new Vector4(k.alpha, 0, 0, 0))).ToArray(), time, Vector4.one);
            return new Color(c.x, c.y, c.z, a.x);
        }

        static Vector4 Blend((float time, Vector4 v)[] keys, float time, Vector4 none)
        {
            if (keys.Length == 0) return none;
            if (time <= keys[0].time) return keys[0].v;
            for (int i = 0; i + 1 < keys.Length; i++)
                if (time <= keys[i + 1].time)
                {
                    float span = keys[i + 1].time - keys[i].time;
                    return span <= 0 ? keys[i + 1].v : Vector4.Lerp(keys[i].v, keys[i + 1].v, (time - keys[i].time) / span);
                }
            return keys[keys.Length - 1].v;
        }
    }
}
