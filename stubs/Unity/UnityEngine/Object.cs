// Stand-in for Unity's Object: identity, fake null once destroyed, Instantiate, Destroy and object lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static readonly object s_KeepOwn = new object();
        private static int s_NextInstanceID;
        private readonly int m_InstanceID = ++s_NextInstanceID;
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        private static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a);
            bool aliveB = IsAlive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        private static Object Clone(Object original, Transform parent)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return CloneTree(go, parent);
            }
            if (original is Component component)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CloneTree(component.gameObject, parent, map);
                return (Object)map[component];
            }
            if (original is ScriptableObject asset)
            {
                var created = new List<ScriptableObject>();
                // Unlike Unity, which keeps the clone's references to other assets, assets reached
                // through fields are copied too. Awake and OnEnable then go to those copies, with
                // the top copy last.
                var copy = (ScriptableObject)DeepCopy(asset, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), created);
                copy.name = asset.name + "(Clone)";
                for (int i = created.Count - 1; i >= 0; i--)
                {
                    EngineLoop.Send(created[i], "Awake");
                    EngineLoop.Send(created[i], "OnEnable");
                }
                return copy;
            }
            var plain = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, plain, typeof(Object), v => v);
            plain.name = original.name + "(Clone)";
            return plain;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        public static void Destroy(Object obj)
        {
            if (IsAlive(obj))
            {
                EngineLoop.s_PendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored, whereas Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // The root of the hierarchy is marked, whereas Unity only takes a root object and
                // warns when given a child.
                go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType<T>(false);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectsOfType(typeof(T), includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T), false).Cast<T>().ToArray();
        }

        // Objects of the scene hierarchy in order; inactive ones only when asked for.
        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            var found = EngineLoop.s_Roots.ToArray().SelectMany(r => r.GetComponentsInChildren<Transform>(includeInactive));
            return type == typeof(GameObject) ? found.Select(t => (Object)t.gameObject).ToArray()
                : found.SelectMany(t => t.GetComponents<Component>()).Where(type.IsInstanceOfType).Cast<Object>().ToArray();
        }

        private static GameObject CloneTree(GameObject original, Transform parent)
        {
            return CloneTree(original, parent, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var pairs = new List<(Component, Component)>();
            var root = CloneObject(original, map, pairs);
            foreach (var (source, copy) in pairs)
            {
                CopyFields(source, copy, source is MonoBehaviour ? typeof(MonoBehaviour) : source is Behaviour ? typeof(Behaviour) : typeof(Component), v => CopyReference(v, map));
                if (source is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
            }
            root.name = original.name + "(Clone)";
            root.transform.SetParentRaw(parent);
            EngineLoop.Activate(root);
            return root;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            foreach (var component in source.m_Components)
            {
                var twin = component is Transform ? copy.transform : copy.AttachRaw(component.GetType());
                map[component] = twin;
                pairs.Add((component, twin));
            }
            foreach (var child in source.transform.m_Children.ToArray())
            {
                CloneObject(child.gameObject, map, pairs).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Type stopAt, Func<object, object> copy)
        {
            for (var type = source.GetType(); type != stopAt && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field below stopAt is copied unless it is marked
                    // NonSerialized, private fields included. Unity copies only public or
                    // SerializeField fields and leaves the others at their initial values.
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        var value = copy(field.GetValue(source));
                        if (value != s_KeepOwn)
                        {
                            field.SetValue(target, value);
                        }
                    }
                }
            }
        }

        // Dictionaries and delegates are not serialized by Unity, so a clone keeps the ones its initializers made.
        private static object CopyReference(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case IDictionary _:
                case Delegate _:
                    return s_KeepOwn;
                case Object o:
                    return map.TryGetValue(o, out var twin) ? twin : o;
                case Events.UnityEventBase e:
                    var events = (Events.UnityEventBase)Activator.CreateInstance(e.GetType(), true);
                    events.m_Calls.AddRange(e.m_Calls);
                    return events;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyReference(copy.GetValue(i), map), i);
                    }
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var items = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        items.Add(CopyReference(item, map));
                    }
                    return items;
                default:
                    return value;
            }
        }

        // Reflection copy of an asset's field graph; nested assets are copied too, other engine objects are shared.
        private static object DeepCopy(object value, Dictionary<object, object> map, List<ScriptableObject> created)
        {
            if (value == null)
            {
                return null;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is MemberInfo || value is Delegate
                || (value is Object && !(value is ScriptableObject)) || IsComparer(type))
            {
                return value;
            }
            if (map.TryGetValue(value, out var done))
            {
                return done;
            }
            if (value is ScriptableObject asset)
            {
                var twin = (ScriptableObject)Activator.CreateInstance(type, true);
                map[value] = twin;
                created.Add(twin);
                twin.name = asset.name;
                CopyFields(asset, twin, typeof(ScriptableObject), v => DeepCopy(v, map, created));
                return twin;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(DeepCopy(array.GetValue(i), map, created), i);
                }
                return copy;
            }
            if (value is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy.Add(DeepCopy(entry.Key, map, created), DeepCopy(entry.Value, map, created));
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list)
                {
                    copy.Add(DeepCopy(item, map, created));
                }
                return copy;
            }
            var clone = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = clone;
            CopyFields(value, clone, typeof(object), v => DeepCopy(v, map, created));
            return clone;
        }

        private static bool IsComparer(Type type)
        {
            return typeof(IEqualityComparer).IsAssignableFrom(type) || typeof(IComparer).IsAssignableFrom(type)
                || type.GetInterfaces().Any(i => i.IsGenericType && (i.GetGenericTypeDefinition() == typeof(IEqualityComparer<>) || i.GetGenericTypeDefinition() == typeof(IComparer<>)));
        }
    }
}
