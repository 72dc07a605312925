// Stand-in for Unity's Resources and JsonUtility: assets read from the Resources folder (JSON data, PNG, text, audio names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        // Loaded assets by file path (without extension), so a path loads as the same object each time.
        internal static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>();
        private static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes" };
        private static readonly string[] s_AudioExtensions = { ".wav", ".mp3", ".ogg" };

        // MYLIFE_RESOURCES, else <app>/Resources, else the nearest Resources folder above the current directory.
        internal static string Root
        {
            get
            {
                string root = Application.Setting("MYLIFE_RESOURCES");
                if (root != null)
                {
                    return root;
                }
                root = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(root))
                {
                    return root;
                }
                for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                {
                    root = Path.Combine(dir.FullName, "Resources");
                    if (Directory.Exists(root))
                    {
                        return root;
                    }
                }
                return null;
            }
        }

        private static readonly HashSet<string> s_Loading = new HashSet<string>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string root = Root;
            if (root == null)
            {
                return null;
            }
            string full = Path.Combine(root, path);
            if (!s_Cache.TryGetValue(full, out var loaded))
            {
                s_Cache[full] = loaded = new List<Object>();
            }
            loaded.RemoveAll(a => a == null);
            var asset = loaded.Find(systemTypeInstance.IsInstanceOfType);
            // A load of a file that is still being read (a constructor inside it loading it again) finds nothing.
            if (asset == null && s_Loading.Add(full))
            {
                try
                {
                    asset = LoadFile(full, systemTypeInstance);
                }
                finally
                {
                    s_Loading.Remove(full);
                }
            }
            if (asset != null && !loaded.Contains(asset))
            {
                loaded.Add(asset);
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string root = Root;
            string folder = root == null ? null : Path.Combine(root, path);
            if (folder == null || !Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal)
                .Select(Path.GetFileNameWithoutExtension).Distinct()
                .Select(n => Load(Path.Combine(path, n), typeof(T)) as T).Where(a => a != null).ToArray();
        }

        private static Object LoadFile(string full, Type type)
        {
            string name = Path.GetFileName(full);
            if ((type == typeof(Sprite) || type.IsAssignableFrom(typeof(Texture2D))) && File.Exists(full + ".png"))
            {
                if (type == typeof(Sprite))
                {
                    // Here a Sprite gets only the file's name and the PNG is not read, whereas a
                    // Sprite loaded by Unity carries its imported texture.
                    return new Sprite { name = name };
                }
                var texture = new Texture2D(0, 0) { name = name };
                texture.LoadImage(File.ReadAllBytes(full + ".png"));
                return texture;
            }
            if (type == typeof(AudioClip) || type == typeof(Object))
            {
                if (s_AudioExtensions.Any(e => File.Exists(full + e)))
                {
                    // The audio file is only checked for existence and never read, so the clip
                    // gets just a name and no sample data, unlike a clip loaded by Unity.
                    return new AudioClip(name);
                }
            }
            if ((type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)) && File.Exists(full + ".json"))
            {
                var asset = JsonData.ReadAsset(full + ".json", name, type);
                if (asset != null || type != typeof(Object))
                {
                    return asset;
                }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = s_TextExtensions.Select(e => full + e).FirstOrDefault(File.Exists);
                if (file != null)
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Only ToJson(object) exists here; Unity's JsonUtility also has ToJson with a prettyPrint
    /// flag, FromJson and FromJsonOverwrite.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonData.Write(obj, 0).ToString(Formatting.None);
        }
    }

    // Reads and writes the serialized fields of objects as JSON (the contract's Resources format).
    internal static class JsonData
    {
        private static readonly Dictionary<string, Type> s_Keywords = new Dictionary<string, Type>
        {
            { "int", typeof(int) }, { "long", typeof(long) }, { "float", typeof(float) }, { "double", typeof(double) },
            { "bool", typeof(bool) }, { "string", typeof(string) }, { "object", typeof(object) }
        };
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static Dictionary<string, List<Type>> s_Index;
        private static int s_IndexedAssemblies;

        public static ScriptableObject ReadAsset(string file, string name, Type requested)
        {
            JToken token;
            try
            {
                token = JToken.Parse(File.ReadAllText(file));
            }
            catch (JsonException e)
            {
                throw new InvalidDataException(file + ": " + e.Message, e);
            }
            if (!(token is JObject json))
            {
                return null;
            }
            Type type = json["$type"] != null ? ResolveType((string)json["$type"]) : null;
            type = type ?? FindType(name, t => typeof(ScriptableObject).IsAssignableFrom(t));
            if (type == null && !requested.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(requested))
            {
                type = requested;
            }
            if (type == null || !requested.IsAssignableFrom(type))
            {
                return null;
            }
            try
            {
                return ReadScriptableObject(json, type, name);
            }
            catch (Exception e) when (!(e is InvalidDataException))
            {
                throw new InvalidDataException(file + ": " + e.Message, e);
            }
        }

        private static ScriptableObject ReadScriptableObject(JObject json, Type type, string name)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            Fill(asset, json);
            EngineLoop.Send(asset, "Awake");
            EngineLoop.Send(asset, "OnEnable");
            return asset;
        }

        public static object Read(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (token is JObject tagged && tagged["$type"] != null)
            {
                var named = ResolveType((string)tagged["$type"]) ?? throw new InvalidDataException("unknown $type " + tagged["$type"] + " at " + token.Path);
                if (tagged.TryGetValue("$value", out var inner))
                {
                    return Read(inner, named);
                }
                type = named;
            }
            if (type == typeof(object))
            {
                return ReadLoose(token);
            }
            if (type == typeof(string))
            {
                return (string)token;
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(((JValue)token).Value, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Type))
            {
                return ResolveType((string)token);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (token.Type == JTokenType.String)
                {
                    return Resources.Load((string)token, type);
                }
                return ReadScriptableObject((JObject)token, type, string.Empty);
            }
            if (type.IsArray)
            {
                var items = (JArray)token;
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (type.IsInterface && type.IsGenericType)
            {
                var args = type.GetGenericArguments();
                type = args.Length == 2 ? typeof(Dictionary<,>).MakeGenericType(args) : typeof(List<>).MakeGenericType(args);
            }
            var value = type.IsValueType ? Activator.CreateInstance(type) : Create(type);
            if (value is IDictionary dictionary)
            {
                var args = type.GetGenericArguments();
                foreach (var pair in (JObject)token)
                {
                    dictionary[ReadKey(pair.Key, args[0])] = Read(pair.Value, args[1]);
                }
            }
            else if (token is JArray list)
            {
                var element = type.GetGenericArguments().FirstOrDefault() ?? typeof(object);
                var add = type.GetMethod("Add", new[] { element }) ?? throw new InvalidDataException(type + " cannot be read from an array at " + token.Path);
                foreach (var item in list)
                {
                    add.Invoke(value, new[] { Read(item, element) });
                }
            }
            else
            {
                Fill(value, (JObject)token);
            }
            return value;
        }

        private static object ReadKey(string key, Type type)
        {
            return type.IsEnum ? Enum.Parse(type, key) : Convert.ChangeType(key, type, CultureInfo.InvariantCulture);
        }

        // A value in an object slot keeps its JSON kind: integer -> int, fraction -> float.
        private static object ReadLoose(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Integer:
                    long number = (long)token;
                    return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
                case JTokenType.Float:
                    return (float)(double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Array:
                    return token.Select(ReadLoose).ToArray();
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Read(p.Value, typeof(object)));
                default:
                    return (string)token;
            }
        }

        private static object Create(Type type)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static void Fill(object target, JObject json)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                if (json.TryGetValue(field.Name, out var token))
                {
                    field.SetValue(target, Read(token, field.FieldType));
                }
            }
        }

        // Public fields and [SerializeField] (or Odin-serialized) non-public fields, base classes included.
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out var fields))
            {
                var found = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsPublic || f.GetCustomAttributes(true).Any(a => a is SerializeField || a.GetType().Name == "OdinSerializeAttribute")));
                }
                s_Fields[type] = fields = found.ToArray();
            }
            return fields;
        }

        public static JToken Write(object value, int depth)
        {
            switch (value)
            {
                case null:
                    return JValue.CreateNull();
                case string _:
                case bool _:
                    return new JValue(value);
                case Enum e:
                    return new JValue(Convert.ToInt64(e));
                case Object o:
                    return new JObject { ["instanceID"] = o.GetInstanceID() };
                case IDictionary _:
                    return null;
                case IEnumerable items:
                    return new JArray(items.Cast<object>().Select(i => Write(i, depth + 1)));
            }
            if (value.GetType().IsPrimitive || value is decimal)
            {
                return new JValue(value);
            }
            var json = new JObject();
            if (depth < 10)
            {
                foreach (var field in SerializedFields(value.GetType()))
                {
                    var token = Write(field.GetValue(value), depth + 1);
                    if (token != null)
                    {
                        json[field.Name] = token;
                    }
                }
            }
            return json;
        }

        // Keywords, "X[]", full or assembly-qualified names, or simple names ("Condition+Expression" for nested types).
        public static Type ResolveType(string name)
        {
            if (s_Types.TryGetValue(name, out var type))
            {
                return type;
            }
            if (name.EndsWith("[]"))
            {
                type = ResolveType(name.Substring(0, name.Length - 2))?.MakeArrayType();
            }
            else if (!s_Keywords.TryGetValue(name, out type))
            {
                type = Type.GetType(name, false) ?? FindType(name, t => true);
            }
            if (type != null)
            {
                s_Types[name] = type;
            }
            return type;
        }

        private static Type FindType(string name, Func<Type, bool> accept)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Index == null || s_IndexedAssemblies != assemblies.Length)
            {
                s_IndexedAssemblies = assemblies.Length;
                s_Index = new Dictionary<string, List<Type>>();
                foreach (var assembly in assemblies.Where(a => !IsFramework(a.GetName().Name)))
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in types.Where(t => !t.IsGenericTypeDefinition && t.FullName != null))
                    {
                        string simple = t.Namespace == null ? t.FullName : t.FullName.Substring(t.Namespace.Length + 1);
                        foreach (var key in new[] { t.FullName, simple }.Distinct())
                        {
                            if (!s_Index.TryGetValue(key, out var list))
                            {
                                s_Index[key] = list = new List<Type>();
                            }
                            list.Add(t);
                        }
                    }
                }
            }
            return s_Index.TryGetValue(name, out var candidates) ? candidates.FirstOrDefault(accept) : null;
        }

        private static bool IsFramework(string assembly)
        {
            return assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly == "netstandard" || assembly == "mscorlib"
                || assembly.StartsWith("Newtonsoft") || assembly.StartsWith("xunit");
        }
    }
}
