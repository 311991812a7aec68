// Stand-in for Unity's coroutines, yield instructions and MonoBehaviour.Invoke: run by EngineLoop's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal object waiting;
        internal float resumeAt;
        internal int stepFrame;
        internal bool done;
        internal bool Runs(IEnumerator e) => ReferenceEquals(root, e) || stack.Contains(e);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Starts done, unlike a Unity operation that is still loading, so a coroutine yielding it
        /// resumes on its next step unless isDone is cleared first.
        /// </summary>
        public virtual bool isDone { get; internal set; } = true;
        /// <summary>
        /// Only 0 or 1 here, unlike Unity, which reports intermediate progress while loading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            co.stepFrame = Time.frameCount;
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in running.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; running.Remove(co); }
        }

        internal static void Clear() { foreach (var c in running) c.done = true; running.Clear(); }

        internal static void Tick(bool endOfFrame)
        {
            foreach (var co in running.ToList())
            {
                if (co.done || co.stepFrame == Time.frameCount && !endOfFrame) continue;
                if (endOfFrame != co.waiting is WaitForEndOfFrame) continue;
                if (!Ready(co)) continue;
                co.stepFrame = Time.frameCount;
                Advance(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 0.0001f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                // WaitForFixedUpdate falls here and resumes on the next frame like a null yield,
                // since no physics step runs, unlike Unity, which waits for the fixed update.
                default: return true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Finish(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                co.waiting = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                if (y is CustomYieldInstruction cy) { if (!cy.keepWaiting) continue; return; }
                if (y is IEnumerator nested) { co.stack.Push(nested); co.waiting = null; continue; }
                if (y is Coroutine other && other.done) continue;
                return;
            }
            if (co.stack.Count == 0) Finish(co);
        }

        static void Finish(Coroutine co) { co.done = true; running.Remove(co); }
    }

    static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float at; public float repeat; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat) =>
            entries.Add(new Entry { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        internal static void Cancel(MonoBehaviour owner, string method) =>
            entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            entries.Any(e => e.owner == (object)owner && (method == null || e.method == method));
        internal static void Clear() => entries.Clear();

        internal static void Tick()
        {
            foreach (var e in entries.Where(x => x.at <= Time.time + 0.0001f).ToList())
            {
                if (!entries.Contains(e)) continue;
                if (e.owner.destroyed) { entries.Remove(e); continue; }
                if (!e.owner.gameObject.activeInHierarchy) continue;
                if (e.repeat > 0) e.at += e.repeat; else entries.Remove(e);
                EngineLoop.CallMethod(e.owner, e.method, null);
            }
        }
    }
}
