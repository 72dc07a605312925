/*
 * Static entry point for the ad SDK. Init must run first: it makes sure the Unity message receiver
 * exists, creates the one GarvoBexManager on the first call, and forwards the init parameters.
 * Every show or hide call is silently dropped while no manager exists.
 */
using UnityEngine;

namespace GarvoBex
{
    public class GarvoBexSDK
    {
        private static bool ShowSplashAd = true;
        private static GarvoBexManager s_GarvoBexManager;

        public static void Init(AdsPlatform platform, string appId, bool showSplash = false, string splashId = "")
        {
           // The discard only forces GetInstance to create the receiver GameObject before native
           // code can send callbacks.
           _ = GarvoBexGameObject.GetInstance;
           // Repeated Init calls reuse the existing manager but send Init to Java again each time.
           if (s_GarvoBexManager == null)
           {
               s_GarvoBexManager = new GarvoBexManager();
           }
           s_GarvoBexManager.Init(platform,appId,showSplash,splashId);
        }
        
        public static void ShowRewardAd(string cpCustomId)
        {
            if (s_GarvoBexManager != null)
            {
                Debug.Log("s_GarvoBexManager"+cpCustomId);
                s_GarvoBexManager.ShowRewardAd( cpCustomId);
            }
        }


        public static void ShowInterstitialAd(string cpCustomId)
        {
            if (s_GarvoBexManager != null)
            {
                s_GarvoBexManager.ShowInterstitialAd( cpCustomId);
            }
        }

        public static void ShowBanner(string cpCustomId, int width, int height, Layout layout)
        {
            if(s_GarvoBexManager != null)
            {
                s_GarvoBexManager.ShowBannerAd(cpCustomId, width, height,layout);
            }
        }

        public static void HideBanner()
        {
            if (s_GarvoBexManager != null)
            {
                s_GarvoBexManager.HideBannerAd();
            }
        }

        public static void ShowFullScreenVideo(string cpPlaceId, Orientation orientation)
        {
            if (s_GarvoBexManager != null)
            {
                s_GarvoBexManager.ShowFullScreenVideo( cpPlaceId, orientation);
            }
            
        }
        
    }
}
