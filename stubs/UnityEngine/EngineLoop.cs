// Stand-in for Unity's player loop: EngineLoop.Step() runs one frame (Start, FixedUpdate, Update, invokes,
// coroutines, LateUpdate, end of frame, deferred Destroy) and advances Time by FrameTime. The example and the
// tests run frames with it. Exceptions thrown by the project's callbacks are logged, as Unity does, and kept
// in Errors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30f;
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static event Action FrameUpdate;   // after Update: DOTween and other stand-ins tick here

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Queue<Action> mainThread = new Queue<Action>();

        /// Runs one frame.
        public static void Step()
        {
            // Each frame adds exactly FrameTime to the clock, however much wall time passed,
            // unlike Unity, whose frame delta follows real time.
            Time.Advance(FrameTime);
            lock (mainThread) while (mainThread.Count > 0) Safe(mainThread.Dequeue());
            foreach (var b in Live()) if (!started.Contains(b) && b.isActiveAndEnabled) { started.Add(b); Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it at the
            // fixed timestep, so zero or several times in one frame.
            foreach (var b in Live()) if (started.Contains(b) && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            foreach (var b in Live()) if (started.Contains(b) && b.isActiveAndEnabled) Call(b, "Update");
            Invokes.Tick();
            Coroutines.Tick(false);
            try { FrameUpdate?.Invoke(); } catch (Exception e) { Report(e); }
            foreach (var b in Live()) if (started.Contains(b) && b.isActiveAndEnabled) Call(b, "LateUpdate");
            Coroutines.Tick(true);
            foreach (var d in pendingDestroy.Where(p => p.at <= Time.time).ToList()) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
        }

        /// Runs frames until the stand-in's time has advanced by the given seconds.
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do Step(); while (Time.time < end);
        }

        /// Runs frames until the condition holds or the seconds run out; says whether it held.
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// Runs an action on the frame loop (from another thread).
        public static void Post(Action action) { lock (mainThread) mainThread.Enqueue(action); }

        /// Destroys the whole scene: a fresh start for the next test (time runs on, as Unity's clocks do).
        public static void Reset()
        {
            // an OnDestroy may make an object (a singleton's GetInstance): that goes too
            for (int pass = 0; pass < 4 && roots.Count > 0; pass++) foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); behaviours.Clear(); awoken.Clear(); started.Clear(); pendingDestroy.Clear();
            lock (mainThread) mainThread.Clear();
            Coroutines.Clear(); Invokes.Clear(); Errors.Clear();
            Resources.Clear();
            ResetHooks?.Invoke();
        }
        internal static event Action ResetHooks;

        static List<MonoBehaviour> Live() => behaviours.Where(b => !b.destroyed).ToList();

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static IEnumerable<GameObject> Roots() => roots.Where(r => !r.destroyed).ToList();
        internal static IEnumerable<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { if (t.gameObject.destroyed) return; list.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            foreach (var r in roots.ToList()) Walk(r.transform);
            return list;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.asset && !behaviours.Contains(mb))
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy) { Awaken(mb); if (mb.enabled) Call(mb, "OnEnable"); }
            }
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (awoken.Add(mb)) Call(mb, "Awake");
        }

        /// Calls Awake and OnEnable, or OnDisable, down a hierarchy whose active state changed.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            var all = new List<MonoBehaviour>();
            void Walk(GameObject g)
            {
                if (g != go && !g.activeSelfField) return;
                foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) all.Add(mb);
                foreach (var t in g.transform.children.ToArray()) Walk(t.gameObject);
            }
            Walk(go);
            foreach (var mb in all)
            {
                if (mb.destroyed) continue;
                if (active)
                {
                    if (!behaviours.Contains(mb)) behaviours.Add(mb);
                    Awaken(mb);
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
                }
                else
                {
                    if (mb.enabled && awoken.Contains(mb)) Call(mb, "OnDisable");
                    Coroutines.Stop(mb, c => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (enabled) { Awaken(mb); Call(mb, "OnEnable"); }
            else { Call(mb, "OnDisable"); }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!pendingDestroy.Any(p => ReferenceEquals(p.obj, obj))) pendingDestroy.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActivationChanged(go, false);
                DestroyTree(go);
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
                    Coroutines.Stop(mb, x => true); Invokes.Cancel(mb, null);
                    if (awoken.Contains(mb)) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.Stop(mb, x => true); Invokes.Cancel(mb, null);
                    if (awoken.Contains(mb)) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        // ---- message calls by name, as Unity makes them ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            return methods[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name) => CallMethod(mb, name, null);

        internal static object CallMethod(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                var result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (name == "Start" && result is System.Collections.IEnumerator e) Coroutines.Start(mb, e);
                return result;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Safe(Action a) { try { a(); } catch (Exception e) { Report(e); } }
        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        /// Sends OnApplicationPause to every live behaviour, as Unity does when the app goes to the background.
        public static void Pause(bool paused)
        {
            foreach (var b in Live()) if (b.isActiveAndEnabled) CallMethod(b, "OnApplicationPause", paused);
        }
    }
}
