// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (pointer click handler).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // Listeners added or removed while invoking take effect from the next Invoke.
        protected void InvokeAll(Action<Delegate> invoke)
        {
            foreach (var call in m_Calls.ToArray())
            {
                invoke(call);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { InvokeAll(c => ((UnityAction)c)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// No AddListener exists here, so nothing can register on this event type, unlike Unity's
        /// UnityEvent&lt;T0&gt;.
        /// </summary>
        public void Invoke(T0 arg0) { InvokeAll(c => ((UnityAction<T0>)c)(arg0)); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
