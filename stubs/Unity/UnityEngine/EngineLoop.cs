// Stand-in for Unity's player loop: messages, frames, deferred destruction, clicks and Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static bool s_InFrame;
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        public static IList<GameObject> RootObjects
        {
            get { return s_Roots.Select(t => t.gameObject).ToList(); }
        }

        // Whether a running coroutine waits on something outside the frame loop (a web request).
        public static bool WaitingOutside
        {
            get { return s_Coroutines.Any(c => !c.m_Done && c.WaitsOutside); }
        }

        public static void Frame()
        {
            s_InFrame = true;
            Time.s_Time += Time.unscaledDeltaTime;
            Time.s_FrameCount++;
            s_Components.RemoveAll(c => c.m_Destroyed);
            var components = s_Components.ToArray();
            foreach (var component in components)
            {
                if (component.m_OnEnableCalled && !component.m_Started && !component.m_Destroyed)
                {
                    component.m_Started = true;
                    Send(component, "Start");
                }
            }
            foreach (var component in components)
            {
                if (component.m_OnEnableCalled && component.m_Started && !component.m_Destroyed)
                {
                    Send(component, "Update");
                }
            }
            foreach (var coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_Done && coroutine.m_StartFrame != Time.frameCount && !coroutine.WaitsOutside)
                {
                    coroutine.Step();
                }
            }
            ProcessDestroys();
            s_InFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray())
            {
                DestroyNow(root.gameObject);
            }
            s_Roots.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_InFrame = false;
            Time.s_Time = 0;
            Time.s_FrameCount = 0;
            Resources.s_Cache.Clear();
            SceneManagement.SceneManager.ResetState();
            Application.IsQuitting = false;
        }

        /// <summary>
        /// Calls the handlers on this object alone, with blank event data; Unity's event system
        /// also walks up to the parents when the clicked object has no click handler.
        /// </summary>
        public static void Click(GameObject go)
        {
            var data = new PointerEventData();
            foreach (var handler in go.GetComponents<IPointerClickHandler>())
            {
                try
                {
                    handler.OnPointerClick(data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Calls a parameterless message method, private and base-class ones included.
        internal static void Send(object target, string message)
        {
            var type = target.GetType();
            if (!s_Messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(Object); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                var result = method.Invoke(target, null);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void AwakeAndEnable(Component component)
        {
            if (!component.m_Awoken)
            {
                component.m_Awoken = true;
                Send(component, "Awake");
            }
            if (!component.m_Destroyed && !component.m_OnEnableCalled && (!(component is Behaviour b) || b.m_Enabled) && component.gameObject.activeInHierarchy)
            {
                component.m_OnEnableCalled = true;
                Send(component, "OnEnable");
            }
        }

        internal static void Disable(Component component)
        {
            if (component.m_OnEnableCalled)
            {
                component.m_OnEnableCalled = false;
                Send(component, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now)
            {
                if (now)
                {
                    Activate(go);
                }
                else
                {
                    Deactivate(go);
                }
            }
        }

        // Awake (first time) and OnEnable through the active part of the subtree.
        internal static void Activate(GameObject go)
        {
            foreach (var component in go.m_Components.ToArray())
            {
                if (!component.m_Destroyed && go.activeInHierarchy)
                {
                    AwakeAndEnable(component);
                }
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                if (go.activeInHierarchy && child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var component in go.m_Components.ToArray())
            {
                Disable(component);
                (component as MonoBehaviour)?.StopAllCoroutines();
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        private static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var due = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    Deactivate(go);
                    DestroyTree(go);
                    go.transform.Siblings.Remove(go.transform);
                    break;
                // Destroying a Transform is silently ignored here; Unity refuses it and logs an
                // error telling you to destroy the GameObject instead.
                case Transform _:
                    break;
                case Component component:
                    Disable(component);
                    DestroyComponent(component);
                    component.gameObject.m_Components.Remove(component);
                    break;
                case ScriptableObject asset:
                    Send(asset, "OnDisable");
                    Send(asset, "OnDestroy");
                    obj.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var component in go.m_Components.ToArray())
            {
                DestroyComponent(component);
            }
            go.m_Destroyed = true;
            foreach (var child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.m_Destroyed)
            {
                return;
            }
            (component as MonoBehaviour)?.StopAllCoroutines();
            if (component.m_Awoken)
            {
                component.m_Awoken = false;
                Send(component, "OnDestroy");
            }
            component.m_Destroyed = true;
        }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static int s_FrameCount;

        /// <summary>
        /// A fixed step of one thirtieth of a second, unlike Unity, where it is the measured length
        /// of the last frame.
        /// </summary>
        public static float unscaledDeltaTime
        {
            get { return 1f / 30f; }
        }

        public static float time
        {
            // Advances by that fixed step at each Frame with no time scale applied, unlike Unity's
            // scaled time.
            get { return (float)s_Time; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }
    }
}
