using GarvoBex;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Ad placement settings, read from Resources "AdConfig"; without that file the placeholder
    /// values below are used.
    /// </summary>
    public class AdConfig : ScriptableObject
    {
        private static AdConfig m_Instance;

        public AdsPlatform AdsPlatform = AdsPlatform.None;
        public string AppId = "AD_APP_ID_PLACEHOLDER";
        public bool ShowSplash = false;
        public string SplashId = "AD_SPLASH_ID_PLACEHOLDER";
        public string BannerId = "AD_BANNER_ID_PLACEHOLDER";
        public string InterstitialId = "AD_INTERSTITIAL_ID_PLACEHOLDER";
        public string RewardVideoId = "AD_REWARD_VIDEO_ID_PLACEHOLDER";

        public static AdConfig Instance()
        {
            if (m_Instance == null)
            {
                m_Instance = Resources.Load<AdConfig>("AdConfig");
            }
            if (m_Instance == null)
            {
                m_Instance = CreateInstance<AdConfig>();
            }
            return m_Instance;
        }
    }
}
