using GarvoBex;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Ad placement settings, loaded from Resources "AdConfig".
    /// </summary>
    public class AdConfig : ScriptableObject
    {
        private static AdConfig m_Instance;

        public AdsPlatform AdsPlatform;
        public string AppId;
        public bool ShowSplash;
        public string SplashId;
        public string BannerId;
        public string InterstitialId;
        public string RewardVideoId;

        public static AdConfig Instance()
        {
            if (m_Instance == null)
            {
                m_Instance = Resources.Load<AdConfig>("AdConfig");
            }
            return m_Instance;
        }
    }
}
