// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: a headless scene
// graph with components, activation, the lifecycle calls and blank placeholders for prefabs (see EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        internal bool destroyed;
        readonly int id = ++nextId;
        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = (T)Cloner.Instantiate(original, null, false);
            var t = Cloner.TransformOf(o);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var o = (T)Cloner.Instantiate(original, parent, false);
            var t = Cloner.TransformOf(o);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj) EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored and an asset is destroyed like any other object, unlike
        /// Unity, which refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);
        // as in Unity, a root object (or a component's root object) is kept when a scene loads; a child follows its root
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A target under a parent is silently left as it is, unlike Unity, which logs a
            // warning that DontDestroyOnLoad only works for root objects.
            if (go != null && go.transform.parent == null) go.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type)
        {
            var all = new List<Object>();
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) all.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) all.Add(c);
            }
            return all.ToArray();
        }
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;   // made from a prefab that is not written: answers Find and GetComponent as its prefab would
        internal bool scripted;      // its prefab file names its scripts: no other script of the program's is added when asked for
        internal bool asset;         // a loaded prefab, not in the scene
        internal bool keptOnLoad;    // DontDestroyOnLoad: a scene load does not destroy it
        internal Dictionary<string, int> sizes;   // the array sizes its prefab file gives, for the components of the whole tree
        internal HashSet<string> valued;          // the fields its prefab file's values set ("field" or "Type.field"): no blank fills them
        internal bool activeSelfField = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            asset = isAsset;
            // Every object gets a RectTransform, unlike Unity, which gives a plain Transform to an
            // object that is not made as a UI element.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            if (!isAsset) EngineLoop.AddRoot(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !asset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            bool after = activeInHierarchy;
            if (before != after) EngineLoop.ActivationChanged(this, after);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            c.name = name;
            components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
            if (placeholder) Placeholders.FillFields(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // A placeholder adds and returns a component it lacks, unlike Unity, whose
            // GetComponent never adds one; a scripted placeholder adds only types from this
            // assembly, never the program's own scripts.
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !(scripted && type.Assembly != typeof(GameObject).Assembly)) return AddComponent(type);
            return null;
        }
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = (T)(object)components.FirstOrDefault(c => c is T); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = GetComponentsInChildren<T>(includeInactive);
            if (found.Length > 0) return found[0];
            // When nothing in the tree matches, a placeholder falls back to GetComponent, which
            // may add the component on this object; Unity returns null here.
            return placeholder ? GetComponent<T>() : default;
        }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var found = GetComponentsInChildren(type, includeInactive);
            if (found.Length > 0) return found[0];
            return placeholder ? GetComponent(type) : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> result) => GetComponentsInChildren(false, result);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeSelfField) return;
            foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            foreach (var child in go.transform.children) Collect(child.gameObject, type, includeInactive, list);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        /// <summary>
        /// includeInactive is ignored and inactive parents are searched as well, unlike Unity,
        /// which by default skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (c is T r && !c.destroyed) return r;
            return default;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (c is T r && !c.destroyed) list.Add(r);
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour receives is dropped silently, unlike Unity, whose
            // default RequireReceiver option logs an error.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb) EngineLoop.CallMethod(mb, methodName, value);
        }
        public void BroadcastMessage(string methodName, object value = null)
        {
            SendMessage(methodName, value);
            foreach (var child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var path = name.TrimStart('/');
            string first = path.Split('/')[0];
            string rest = path.Length > first.Length ? path.Substring(first.Length + 1) : null;
            foreach (var root in EngineLoop.Roots())
            {
                if (root.name == first && root.activeInHierarchy)
                {
                    if (rest == null) return root;
                    var t = root.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            if (rooted) return null;
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.transform.parent == null) continue;
                if (rest == null ? go.name == name : go.name == first && go.transform.Find(rest) != null)
                    return rest == null ? go : go.transform.Find(rest).gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public partial class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public new string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => go.GetComponentsInChildren(includeInactive, result);
        public void GetComponentsInChildren<T>(List<T> result) => go.GetComponentsInChildren(result);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => go.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => go.BroadcastMessage(methodName, value);
    }

    public partial class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go != null && go.activeInHierarchy) EngineLoop.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
        internal void SetEnabledSilently(bool value) => enabledField = value;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var r = EngineLoop.CallMethod(this, methodName, value) as IEnumerator;
            return r == null ? null : Coroutines.Start(this, r, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.Runs(routine));
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => Invokes.Cancel(this, null);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
        public bool IsInvoking() => Invokes.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Invokes.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum Space { World = 0, Self = 1 }
}
