// Stand-in for Unity's Resources (loading by path from the program's Resources folder) and JsonUtility (handing on
// to System.Text.Json with Unity's rules: public and [SerializeField] fields, no properties).
// A GameObject that has no prefab file is a blank placeholder; a file "<path>.prefab" (JSON) gives what its prefab holds:
// {"components":["UIGame4Root"], "sizes":{"mPlayers":6}, "values":{"m_NeedLocalStart":true}, "children":{"Keys":{…}}}
// (the README says the whole form); a file "<path>.spriteatlas" ({"spriteCount":N}) is a sprite atlas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly string[] textEndings = { ".txt", ".json", ".bytes", ".csv", ".xml", "" };

        /// The folder that holds the program's Resources (copied beside the build).
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Clear() => prefabs.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return LoadText(path);
            var atlas = type == typeof(Object) || type == typeof(U2D.SpriteAtlas) ? FindFile(path, new[] { ".spriteatlas" }) : null;
            if (atlas != null)
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(atlas));
                return new U2D.SpriteAtlas { name = Path.GetFileName(path), count = doc.RootElement.GetProperty("spriteCount").GetInt32() };
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (type == typeof(Object) && FindFile(path, textEndings.Where(e => e != "").ToArray()) != null) return LoadText(path);
                return LoadPrefab(path);
            }
            if (typeof(Component).IsAssignableFrom(type)) return LoadPrefab(path)?.GetComponent(type);
            if (type.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return o;
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), type)).Where(o => o != null).ToArray();
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };
        public static void UnloadAsset(Object o) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        static string FindFile(string path, string[] endings)
        {
            foreach (var e in endings)
            {
                var f = Path.Combine(Folder, path + e);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static TextAsset LoadText(string path)
        {
            var f = FindFile(path, textEndings);
            return f == null ? null : new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
        }

        static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out var cached) && cached) return cached;
            var go = new GameObject(Path.GetFileName(path), true) { placeholder = true };
            var file = FindFile(path, new[] { ".prefab" });
            if (file != null)
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                var sizes = doc.RootElement.TryGetProperty("sizes", out var s) ? s : default;
                if (sizes.ValueKind == JsonValueKind.Object) go.sizes = sizes.EnumerateObject().ToDictionary(p => p.Name, p => Count(p.Value));
                prefabs[path] = go;
                Build(go, doc.RootElement, sizes, path);
            }
            prefabs[path] = go;
            return go;
        }

        // A node of the file: its named children first (so that the components' fields find them by name), then its
        // components, then the values of their serialized fields; "active": false starts it hidden.
        static void Build(GameObject go, JsonElement node, JsonElement sizes, string path)
        {
            if (node.TryGetProperty("active", out var active)) go.activeSelfField = active.GetBoolean();
            if (node.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateObject()) Build(Placeholders.Child(go, child.Name), child.Value, sizes, path);
            if (node.TryGetProperty("values", out var given)) go.valued = given.EnumerateObject().Select(v => v.Name).ToHashSet();
            if (node.TryGetProperty("components", out var comps))
            {
                go.scripted = true;
                foreach (var c in comps.EnumerateArray())
                {
                    var type = FindType(c.GetString()) ?? throw new InvalidOperationException("prefab " + path + ": no type " + c.GetString());
                    var comp = go.GetComponents(type).FirstOrDefault() ?? go.AddComponent(type);
                    if (sizes.ValueKind == JsonValueKind.Object) Size(comp, sizes);
                }
            }
            if (node.TryGetProperty("values", out var values))
                foreach (var v in values.EnumerateObject())
                {
                    // "field", or "Type.field" for one component's field
                    int dot = v.Name.LastIndexOf('.');
                    string typeName = dot < 0 ? null : v.Name.Substring(0, dot), name = v.Name.Substring(dot + 1);
                    bool set = false;
                    foreach (var comp in go.components.Where(c => !(c is Transform) && (typeName == null || c.GetType().Name == typeName || c.GetType().FullName == typeName)))
                    {
                        var f = Placeholders.SerializedFields(comp.GetType()).FirstOrDefault(x => x.Name == name);
                        var p = f == null ? comp.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public) : null;
                        if (f != null) f.SetValue(comp, Value(v.Value, f.FieldType, go));
                        else if (p != null && p.CanWrite) p.SetValue(comp, Value(v.Value, p.PropertyType, go));
                        else continue;
                        set = true;
                    }
                    if (!set) throw new InvalidOperationException("prefab " + path + ": no field " + v.Name + " on " + go.name);
                }
        }

        // A serialized value: a number, bool, string or enum (by name or number); an object of the tree by its path from
        // the node ("" the node itself), or another prefab file ({"prefab":"path"}); an asset (Sprite, AudioClip …) by
        // its name; a list of these for an array or list; a JSON object for a serializable class or struct, its fields of the same forms.
        static object Value(JsonElement v, Type t, GameObject at)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(x => Value(x, et, at)).ToList();
                var list = t.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = v.ValueKind == JsonValueKind.Object ? LoadPrefab(v.GetProperty("prefab").GetString())
                    : at.transform.Find(v.GetString())?.gameObject ?? throw new InvalidOperationException("prefab: no object " + v.GetString() + " under " + at.name);
                return t == typeof(GameObject) ? go : t == typeof(Transform) || t == typeof(RectTransform) ? go.transform : (object)go.GetComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = v.GetString();
                return o;
            }
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(string) || t == typeof(decimal)) return JsonSerializer.Deserialize(v.GetRawText(), t);
            // a serializable class or struct: its fields by these rules (so an object of the tree by its path)
            var made = Activator.CreateInstance(t, true);
            foreach (var p in v.EnumerateObject())
                if (t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f) f.SetValue(made, Value(p.Value, f.FieldType, at));
            return made;
        }

        // Arrays and lists named in the prefab file get that many blank elements (or instances of a prefab file);
        // "field.array" names an array of the component that a serialized field holds (a placeholder child's).
        static void Size(Component comp, JsonElement sizes, string prefix = "")
        {
            foreach (var f in Placeholders.SerializedFields(comp.GetType()))
            {
                if (f.GetValue(comp) is Component inner && sizes.EnumerateObject().Any(p => p.Name.StartsWith(prefix + f.Name + ".")))
                    Size(inner, sizes, prefix + f.Name + ".");
                if (!sizes.TryGetProperty(prefix + f.Name, out var n)) continue;
                var ft = f.FieldType;
                var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments().FirstOrDefault();
                if (et == null) continue;
                if (!(f.GetValue(comp) is ICollection filled && filled.Count == Count(n)))
                {
                    // {"count": n, "prefab": path}: each element an instance of that prefab file
                    if (n.ValueKind == JsonValueKind.Object)
                        for (int i = 0; i < Count(n); i++)
                            ((GameObject)Cloner.Instantiate(LoadPrefab(n.GetProperty("prefab").GetString()), comp.transform, false)).name = f.Name + i;
                    var items = Enumerable.Range(0, Count(n)).Select(i => Placeholders.Blank(et, comp.gameObject, f.Name + i)).ToList();
                    if (ft.IsArray)
                    {
                        var a = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        f.SetValue(comp, a);
                    }
                    else
                    {
                        var l = (IList)Activator.CreateInstance(ft);
                        foreach (var x in items) l.Add(x);
                        f.SetValue(comp, l);
                    }
                }
                if (n.ValueKind == JsonValueKind.Array)
                    foreach (var (x, c) in ((IEnumerable)f.GetValue(comp)).Cast<object>().Zip(n.EnumerateArray()))
                        if (Cloner.TransformOf(x as Object)?.gameObject is GameObject held && held.GetComponents(FindType(c.GetString())).Length == 0)
                            held.AddComponent(FindType(c.GetString()));
                // "field.array" also names an array of each component that the sized array holds
                if (sizes.EnumerateObject().Any(p => p.Name.StartsWith(prefix + f.Name + ".")))
                    foreach (var x in (IEnumerable)f.GetValue(comp)) if (x is Component held) Size(held, sizes, prefix + f.Name + ".");
            }
        }

        static int Count(JsonElement size) => size.ValueKind == JsonValueKind.Array ? size.GetArrayLength()
            : size.ValueKind == JsonValueKind.Object ? size.GetProperty("count").GetInt32() : size.GetInt32();

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name, false);
                if (t != null) return t;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static partial class JsonUtility
    {
        static readonly JsonSerializerOptions options = MakeOptions(false);
        static readonly JsonSerializerOptions pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityRules);
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                WriteIndented = indented,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
                AllowTrailingCommas = true,
            };
        }

        static void UnityRules(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    var field = f;
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
            if (info.CreateObject == null && !info.Type.IsAbstract && info.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                info.CreateObject = () => Activator.CreateInstance(info.Type, true);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, options);
        public static void FromJsonOverwrite(string json, object target)
        {
            var src = FromJson(json, target.GetType());
            using var doc = JsonDocument.Parse(json);
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (doc.RootElement.TryGetProperty(f.Name, out _)) f.SetValue(target, f.GetValue(src));
        }
    }
}
