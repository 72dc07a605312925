// Stand-in for Unity's SceneManager: scenes are builder functions registered by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static string s_Pending;

        public static void RegisterScene(string name, Action build)
        {
            s_Builders[name] = build;
        }

        // Inside a frame the load happens once the frame ends, as in Unity.
        public static void LoadScene(string sceneName)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            s_Pending = sceneName;
            if (!EngineLoop.s_InFrame)
            {
                // Outside a frame the scene is built before LoadScene returns, whereas Unity
                // always finishes the load in a later frame.
                LoadPending();
            }
        }

        internal static void LoadPending()
        {
            if (s_Pending == null)
            {
                return;
            }
            string name = s_Pending;
            s_Pending = null;
            foreach (var root in EngineLoop.RootObjects)
            {
                if (!root.m_DontDestroyOnLoad)
                {
                    Object.DestroyImmediate(root);
                }
            }
            s_Builders[name]();
        }

        internal static void ResetState()
        {
            s_Pending = null;
        }
    }
}
