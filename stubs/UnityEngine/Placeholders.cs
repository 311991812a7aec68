// Stand-in for what Unity's prefabs and serialization would hold: blank placeholder children and assets for a
// placeholder object's serialized fields, and Instantiate's copy of an object with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Placeholders
    {
        [ThreadStatic] static List<Type> filling;

        internal static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name, parent.asset) { placeholder = true, sizes = parent.sizes };
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // the child of that name that the prefab file gives, else a blank one
        static GameObject Named(GameObject owner, string name) =>
            owner.transform.children.FirstOrDefault(t => t.gameObject.name == name && !t.destroyed)?.gameObject ?? Child(owner, name);

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        /// Fills the null serialized fields of a component on a placeholder, as its prefab would have set them.
        internal static void FillFields(Component c)
        {
            filling ??= new List<Type>();
            var type = c.GetType();
            if (filling.Contains(type) || filling.Count > 6 || type.Assembly == typeof(Placeholders).Assembly) return;
            filling.Add(type);
            try
            {
                foreach (var f in SerializedFields(type))
                {
                    if (f.GetValue(c) != null || c.gameObject.valued != null && (c.gameObject.valued.Contains(f.Name) || c.gameObject.valued.Contains(type.Name + "." + f.Name))) continue;
                    var value = Blank(f.FieldType, c.gameObject, f.Name);
                    if (value != null) f.SetValue(c, value);
                }
            }
            finally { filling.Remove(type); }
        }

        internal static object Blank(Type ft, GameObject owner, string name)
        {
            if (ft == typeof(string)) return "";
            int n = owner.sizes != null && owner.sizes.TryGetValue(name, out int size) ? size : 0;
            if (ft.IsArray)
            {
                var a = Array.CreateInstance(ft.GetElementType(), n);
                for (int i = 0; i < n; i++) a.SetValue(Blank(ft.GetElementType(), owner, name + i), i);
                return a;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++) l.Add(Blank(ft.GetGenericArguments()[0], owner, name + i));
                return l;
            }
            if (ft == typeof(GameObject)) return Named(owner, name);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft.IsInterface) return null;
                var child = Named(owner, name);
                return ft == typeof(Transform) || ft == typeof(RectTransform) ? child.transform : child.GetComponent(ft);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                var o = (Object)Activator.CreateInstance(ft, true);
                o.name = name;
                return o;
            }
            if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft)
                && ft.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(ft);
            return null;
        }
    }

    static class Cloner
    {
        internal static Transform TransformOf(Object o) => o is GameObject g ? g.transform : (o as Component)?.transform;

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.asset = asset;
            foreach (var t in go.transform.children) SetAsset(t.gameObject, asset);
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (var f in Placeholders.SerializedFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var clone = CopyTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            if (parent != null) { clone.transform.parentField = parent; parent.children.Add(clone.transform); }
            else EngineLoop.AddRoot(clone);
            SetAsset(clone, parent != null && parent.gameObject.asset);
            // bring the copy to life: components join the loop, Awake and OnEnable where active
            void Live(GameObject g)
            {
                foreach (var c in g.components.ToArray()) if (!(c is Transform)) EngineLoop.ComponentAdded(c);
                foreach (var t in g.transform.children.ToArray()) Live(t.gameObject);
            }
            Live(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { placeholder = src.placeholder, scripted = src.scripted, sizes = src.sizes, tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            map[src.transform] = go.transform;
            var st = (RectTransform)src.transform; var dt = (RectTransform)go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentField = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (var f in AllFields(src.GetType()))
            {
                bool serialized = !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
                if (!serialized && !(src.GetType().Assembly == typeof(Cloner).Assembly)) continue;
                if (f.IsInitOnly) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) nl.Add(CopyValue(x, map));
                return nl;
            }
            // a serializable class of the program's: copied with its serialized fields, as Unity does (its objects of the tree are the copy's)
            var t = v.GetType();
            if (t.IsClass && !(v is Object) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(t, true);
                map[v] = copy;
                foreach (var f in Placeholders.SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
