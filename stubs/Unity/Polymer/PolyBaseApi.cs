// Stand-in for the Polymer (UPSDK) ad SDK: ads are always ready; showing one logs it and fires the SDK callbacks at once.
using System;
using UnityEngine;

namespace Polymer
{
    public static class UPSDK
    {
        public static Action<bool, string> UPSDKInitFinishedCallback;
        public static Action<string, string> UPInterstitialDidShowCallback;
        public static Action<string, string> UPRewardDidGivenCallback;
    }

    public static class PolyBaseApi
    {
        public static string initPolyAdSDK(int zone)
        {
            string msg = "UPSDK stand-in initialised, zone " + zone;
            if (UPSDK.UPSDKInitFinishedCallback != null)
            {
                UPSDK.UPSDKInitFinishedCallback(true, msg);
            }
            return msg;
        }

        public static void showBannerAdAtTop(string placeId)
        {
            Debug.Log("[UPSDK] banner at top: " + placeId);
        }

        public static void showBannerAdAtBottom(string placeId)
        {
            Debug.Log("[UPSDK] banner at bottom: " + placeId);
        }

        public static void hideBannerAdAtTop()
        {
            Debug.Log("[UPSDK] hide banner at top");
        }

        public static void hideBannerAdAtBottom()
        {
            Debug.Log("[UPSDK] hide banner at bottom");
        }

        /// <summary>
        /// This stub always reports ready and fires callbacks at once. The SDK reports ready only
        /// after an ad has loaded, and calls back later.
        /// </summary>
        public static bool isInterstitialReady(string placeId)
        {
            return true;
        }

        public static void showInterstitialAd(string placeId)
        {
            Debug.Log("[UPSDK] interstitial ad: " + placeId);
            if (UPSDK.UPInterstitialDidShowCallback != null)
            {
                UPSDK.UPInterstitialDidShowCallback(placeId, "shown");
            }
        }

        public static bool isRewardReady()
        {
            return true;
        }

        public static void showRewardAd(string placeId)
        {
            Debug.Log("[UPSDK] reward ad: " + placeId);
            if (UPSDK.UPRewardDidGivenCallback != null)
            {
                UPSDK.UPRewardDidGivenCallback(placeId, "reward given");
            }
        }
    }
}
