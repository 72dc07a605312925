// Stand-in for Unity's GameObject: active state, component list and lookup, Find by path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        private Transform m_Transform;

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.s_Components.Add(m_Transform);
            EngineLoop.s_Roots.Add(m_Transform);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            EngineLoop.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Components named by RequireComponent are not added alongside, which Unity does when it
        /// adds a component.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return m_Transform as RectTransform ?? ReplaceTransform();
            }
            var component = AttachRaw(componentType);
            if (activeInHierarchy)
            {
                EngineLoop.AwakeAndEnable(component);
            }
            return component;
        }

        internal Component AttachRaw(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            EngineLoop.s_Components.Add(component);
            return component;
        }

        private RectTransform ReplaceTransform()
        {
            var old = m_Transform;
            var rect = new RectTransform();
            rect.m_GameObject = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.m_Parent = old.m_Parent;
            rect.m_Children.AddRange(old.m_Children);
            foreach (var child in rect.m_Children)
            {
                child.m_Parent = rect;
            }
            var siblings = old.m_Parent != null ? old.m_Parent.m_Children : EngineLoop.s_Roots;
            siblings[siblings.IndexOf(old)] = rect;
            m_Components[0] = rect;
            EngineLoop.s_Components[EngineLoop.s_Components.IndexOf(old)] = rect;
            old.m_Destroyed = true;
            m_Transform = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (var component in m_Components)
            {
                if (component is T found && !component.m_Destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        // Active objects only; a path with '/' starts at a root object.
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var root in EngineLoop.s_Roots.ToArray())
            {
                if (!root.gameObject.activeSelf)
                {
                    continue;
                }
                if (parts.Length > 1)
                {
                    if (root.name == parts[0])
                    {
                        var t = root.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                    continue;
                }
                var match = root.GetComponentsInChildren<Transform>(false).FirstOrDefault(t => t.name == name);
                if (match != null)
                {
                    return match.gameObject;
                }
            }
            return null;
        }
    }
}
