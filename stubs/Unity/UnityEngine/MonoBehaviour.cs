// Stand-in for Unity's MonoBehaviour, ScriptableObject and coroutines (waiting a frame, or on a custom yield instruction).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            m_Coroutines.Add(coroutine);
            EngineLoop.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in m_Coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            EngineLoop.Send(asset, "Awake");
            EngineLoop.Send(asset, "OnEnable");
            return asset;
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    // One running coroutine and what it waits for.
    public sealed class Coroutine
    {
        private readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal readonly int m_StartFrame;
        private object m_Wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_StartFrame = Time.frameCount;
        }

        internal bool WaitsOutside
        {
            get { return m_Wait is CustomYieldInstruction custom && custom.keepWaiting; }
        }

        internal void Step()
        {
            bool moved;
            try
            {
                moved = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Stop();
                return;
            }
            if (!moved)
            {
                Stop();
                return;
            }
            m_Wait = m_Routine.Current;
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
            EngineLoop.s_Coroutines.Remove(this);
        }
    }
}
