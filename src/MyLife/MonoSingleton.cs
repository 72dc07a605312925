using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// The one scene component of type T, cached. It is looked up again when the cached one is
    /// missing or destroyed (a scene load): an active one first, else an inactive one (panels and
    /// menu objects may be hidden). None is created here.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T m_Instance;

        public static T Instance()
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
            }
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>(true);
            }
            return m_Instance;
        }
    }
}
