// Stand-in for Unity's Resources, TextAsset, ScriptableObject and serialization (copies for Instantiate, JSON for assets) (engine stand-in; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public sealed partial class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        internal static void Register(string path, Object asset) { s_Registered[Normalize(path)] = asset; }

        internal static void ClearLoaded() { s_Loaded.Clear(); }

        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            Object asset;
            if (s_Registered.TryGetValue(path, out asset) && !Object.IsNull(asset))
            {
                Object fit = Fit(asset, type, path);
                if (fit != null) return fit;
            }
            string key = type.FullName + "|" + path;
            if (s_Loaded.TryGetValue(key, out asset)) return asset;
            asset = LoadFile(path, type);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }

        static Object Fit(Object asset, Type type, string path)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            // A registered Texture2D requested as a Sprite is wrapped in a Sprite over the whole
            // texture, with a centred pivot, and cached per path. Unity returns a Sprite only for
            // a texture imported as one, and null otherwise.
            if (type == typeof(Sprite) && asset is Texture2D tex)
            {
                string key = "Sprite|" + path;
                Object cached;
                if (!s_Loaded.TryGetValue(key, out cached))
                {
                    cached = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    cached.name = tex.name;
                    s_Loaded[key] = cached;
                }
                return cached;
            }
            return null;
        }

        static Object LoadFile(string path, Type type)
        {
            string root = EngineHost.ResourcesPath;
            string name = Path.GetFileName(path);
            // Assets come from loose files under EngineHost.ResourcesPath, and ScriptableObjects
            // are read from JSON keyed by field name; Unity reads its own imported asset data
            // instead. An untyped Load skips this branch and can only yield a TextAsset, and a
            // Load typed as the ScriptableObject base class gives null. Unity returns whatever
            // asset sits at the path in both cases.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
            {
                string file = Path.Combine(root, path + ".json");
                if (!File.Exists(file) || type.IsAbstract) return null;
                ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = name;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                    {
                        Serialization.FillFromJson(so, doc.RootElement);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return null;
                }
                // The loaded asset gets only OnEnable; Unity also sends Awake to a
                // ScriptableObject it loads.
                ScriptableObject.SendEnable(so);
                return so;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in s_TextExtensions)
                {
                    string file = Path.Combine(root, path + ext);
                    if (File.Exists(file))
                    {
                        TextAsset t = new TextAsset(File.ReadAllBytes(file));
                        t.name = name;
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This unloads nothing and returns an operation that is already finished at full progress.
        /// Assets cached by Load stay cached. Unity unloads unreferenced assets over time.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Progress = 1f;
            op.m_IsDone = true;
            return op;
        }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public partial class ScriptableObject : Object
    {
        internal static void SendEnable(ScriptableObject so) { Messages.Invoke(so, "OnEnable", null, false); }

        internal override Object CloneAsset()
        {
            ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(GetType(), true);
            Serialization.CopyFields(this, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            // The copy gets OnEnable but no Awake, while Unity sends Awake to a ScriptableObject
            // instance it creates.
            SendEnable(copy);
            return copy;
        }
    }

    /// <summary>Unity's serialization rules: which fields are saved, copies for Instantiate, JSON for assets.</summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] found;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out found)) return found;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    // Backing fields of auto-properties are skipped even when marked [field:
                    // SerializeField], which Unity does serialize. Such properties keep their
                    // default values on copy and on JSON load.
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (!IsSerializableType(f.FieldType, 0)) continue;
                    list.Add(f);
                }
            }
            found = list.ToArray();
            lock (s_Fields)
            {
                s_Fields[type] = found;
            }
            return found;
        }

        static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 2) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsValueType && t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Copies the serialized fields of src into dst; references found in map point at the copies.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, DeepCopy(f.GetValue(src), map, 0));
            }
        }

        static object DeepCopy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object uo)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (depth > 10) return null;
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) copy.SetValue(DeepCopy(src.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(DeepCopy(item, map, depth + 1));
                return copy;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            if (!IsSerializableType(t, 0)) return value;
            object result = t.IsValueType ? value : CreateInstance(t);
            foreach (FieldInfo f in Fields(t)) f.SetValue(result, DeepCopy(f.GetValue(value), map, depth + 1));
            return result;
        }

        static object CreateInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>Fills the serialized fields of target from a JSON object (field names as keys).</summary>
        internal static void FillFromJson(object target, JsonElement obj)
        {
            if (obj.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement e;
                if (!TryGet(obj, f.Name, out e)) continue;
                f.SetValue(target, FromJson(e, f.FieldType, f.GetValue(target)));
            }
        }

        static bool TryGet(JsonElement obj, string name, out JsonElement e)
        {
            if (obj.TryGetProperty(name, out e)) return true;
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    e = p.Value;
                    return true;
                }
            }
            return false;
        }

        static float F(JsonElement obj, string name, float fallback)
        {
            JsonElement e;
            return TryGet(obj, name, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : fallback;
        }

        static object FromJson(JsonElement e, Type type, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(type, e.GetString(), true);
                return Enum.ToObject(type, e.GetInt64());
            }
            if (type.IsPrimitive)
            {
                double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
                return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Color))
            {
                if (e.ValueKind == JsonValueKind.String)
                {
                    string hex = e.GetString().TrimStart('#');
                    int rgb = int.Parse(hex.Substring(0, 6), NumberStyles.HexNumber);
                    float a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
                    return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, a);
                }
                return new Color(F(e, "r", 0), F(e, "g", 0), F(e, "b", 0), F(e, "a", 1));
            }
            if (type == typeof(Color32)) return (Color32)(Color)FromJson(e, typeof(Color), null);
            if (type == typeof(Vector2)) return new Vector2(F(e, "x", 0), F(e, "y", 0));
            if (type == typeof(Vector3)) return new Vector3(F(e, "x", 0), F(e, "y", 0), F(e, "z", 0));
            if (type == typeof(Vector4)) return new Vector4(F(e, "x", 0), F(e, "y", 0), F(e, "z", 0), F(e, "w", 0));
            if (type == typeof(Quaternion)) return new Quaternion(F(e, "x", 0), F(e, "y", 0), F(e, "z", 0), F(e, "w", 1));
            if (type == typeof(Rect)) return new Rect(F(e, "x", 0), F(e, "y", 0), F(e, "width", 0), F(e, "height", 0));
            if (typeof(Object).IsAssignableFrom(type))
            {
                return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), type) : null;
            }
            if (type.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array) return existing;
                Type et = type.GetElementType();
                Array arr = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) arr.SetValue(FromJson(item, et, null), i++);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (e.ValueKind != JsonValueKind.Array) return existing;
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(FromJson(item, et, null));
                return list;
            }
            if (e.ValueKind == JsonValueKind.Object && IsSerializableType(type, 0))
            {
                object result = existing ?? CreateInstance(type);
                FillFromJson(result, e);
                return result;
            }
            return existing;
        }
    }
}
