/*
 * Thin wrapper that forwards ad requests to static methods of one Android Java class through
 * AndroidJavaClass.CallStatic. The constructor opens the class handle and keeps it in a static
 * field, so these methods work only after some instance has been constructed. When the handle is
 * null, each method logs an error instead of calling Java. Enums are converted before they cross
 * into Java: AdsPlatform goes by its member name, while Layout and Orientation go by their integer
 * values.
 */
using UnityEngine;
namespace GarvoBex
{
    public class GarvoBexManager
    {
        public GarvoBexManager()
        {
            // Each construction overwrites the shared static handle; GarvoBexSDK builds a manager
            // only when it has none.
            s_Jc = new AndroidJavaClass(JavaClassName);
        }
        private static AndroidJavaClass s_Jc;
           
        /// <summary>
        /// The method-name strings below are looked up on this class at call time, using the
        /// argument types passed, so a name or signature mismatch appears only when that call runs.
        /// </summary>
        private static readonly string JavaClassName = "com.zenlelin.ads.Manager";

        private static readonly string JavaClassStaticMethod_InitSdk = "Init";
        private static readonly string JavaClassStaticMethod_ShowRewardAd = "ShowRewardAd";
        private static readonly string JavaClassStaticMethod_ShowInterstitialAd = "ShowInterstitialAd";
        private static readonly string JavaClassStaticMethod_ShowBannerAd = "ShowBannerAd";
        private static readonly string JavaClassStaticMethod_HideBannerAd = "HideBannerAd";
        private static readonly string JavaClassStaticMethod_ShowFullScreenVideo = "ShowFullScreenVideo";



        public void Init(AdsPlatform platform, string appId, bool showSplash = false, string splashId = "")
        {
            if (s_Jc != null)
            {
                // platform.ToString() sends the enum member's name rather than its number.
                // showSplash and splashId are forwarded even when showSplash is false.
                s_Jc.CallStatic(JavaClassStaticMethod_InitSdk, platform.ToString(), appId, showSplash, splashId);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }
        
        public void ShowRewardAd(string cpPlaceId)
        {
            if (s_Jc != null)
            {
                Debug.Log("s_GarvoBexManager ShowRewardAd"+cpPlaceId);
                s_Jc.CallStatic(JavaClassStaticMethod_ShowRewardAd, cpPlaceId);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }
        public void ShowInterstitialAd(string cpPlaceId)
        {
            if (s_Jc != null)
            {
                Debug.Log("s_GarvoBexManager ShowInterstitialAd"+cpPlaceId);
                s_Jc.CallStatic( JavaClassStaticMethod_ShowInterstitialAd,cpPlaceId);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }

        public void ShowBannerAd(string cpPlaceId, int width, int height,Layout layout)
        {
            if (s_Jc != null)
            {
                // Layout is sent as its underlying int, so renumbering or reordering Layout
                // members changes what Java receives.
                s_Jc.CallStatic( JavaClassStaticMethod_ShowBannerAd,cpPlaceId, width, height,(int)layout);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }

        public void HideBannerAd()
        {
            if (s_Jc != null)
            {
                s_Jc.CallStatic( JavaClassStaticMethod_HideBannerAd);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }

        public void ShowFullScreenVideo(string cpPlaceId, Orientation orientation)
        {
            if (s_Jc != null)
            {
                // Orientation also crosses as its integer value.
                s_Jc.CallStatic( JavaClassStaticMethod_ShowFullScreenVideo,cpPlaceId, (int)orientation);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }
    }
}
