// Stand-in for Sirenix.Utilities: GlobalConfig<T> (a ScriptableObject singleton read from Resources) and the MemberInfo attribute helper.
using System;
using System.Reflection;
using UnityEngine;

namespace Sirenix.Utilities
{
    public abstract class GlobalConfig<T> : ScriptableObject where T : GlobalConfig<T>
    {
        private static T m_Instance;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Reads a Resources asset named after T, else creates an unsaved instance,
                    // unlike Odin's configured-path lookup.
                    m_Instance = Resources.Load<T>(typeof(T).Name);
                    if (m_Instance == null)
                    {
                        m_Instance = ScriptableObject.CreateInstance<T>();
                    }
                }
                return m_Instance;
            }
        }
    }

    public static class MemberInfoExtensions
    {
        public static Attribute[] GetAttributes(this MemberInfo member)
        {
            return Attribute.GetCustomAttributes(member, true);
        }
    }
}
