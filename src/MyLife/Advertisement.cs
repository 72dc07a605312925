/*
 * Chooses one ad backend in Init from AppConfigure.Platform and routes banner, interstitial and
 * reward requests to it. Init reads Platform, so AppConfigure.Init has to run first for the market
 * choice to take effect. Reward completions from either SDK are funneled into the single
 * RewardVideoGiven action, which callers set before asking for a reward video. IsInitSuccess is
 * set at once for GarvoBexSDK markets, but for the UPSDK path it is set later by that SDK's init
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GarvoBex;
namespace MyLife
{
    /// <summary>
    /// Every public method branches on m_CurrentAdsPlatform: None means the Polymer UPSDK path used
    /// by the official Android build, while Oppo and Vivo go through GarvoBexSDK.
    /// </summary>
    public class Advertisement : Singleton<Advertisement>
    {
        public bool IsInitSuccess = false;//不要随便改动，不同市场使用不同广告sdk   

        /// <summary>
        /// Set only in Init and read by every show, hide and ready method, so calls made before
        /// Init see the field's default value.
        /// </summary>
        private AdsPlatform m_CurrentAdsPlatform;

        /// <summary>
        /// Invoked by both the UPSDK and GarvoBexSDK reward callbacks; when it is null, the reward
        /// is dropped without error.
        /// </summary>
        public Action RewardVideoGiven;

        private Advertisement()
        {

        }

        public void Init()
        {
            // Only the GarvoBexSDK branch below uses this config.
            var currentAdConfig = AdConfig.Instance();

            if (AppConfigure.Platform == JalneRen.MarketsPlatform.AndroidOffical)
            {
                m_CurrentAdsPlatform = AdsPlatform.None;
                // The callbacks are assigned before initPolyAdSDK so that the init-finished
                // notification has a handler when the SDK reports.
                Polymer.UPSDK.UPSDKInitFinishedCallback = actionForUPSDKInitFinished;
                Polymer.UPSDK.UPInterstitialDidShowCallback = actionForUPInterstitialDidShow;
                Polymer.UPSDK.UPRewardDidGivenCallback = actionForUPRewardDidGiven;
                string msg = Polymer.PolyBaseApi.initPolyAdSDK(1);
                Debug.Log(msg);
            }
           else if (AppConfigure.Platform == JalneRen.MarketsPlatform.Oppo)
            {
                m_CurrentAdsPlatform = AdsPlatform.Oppo;
            }
            else if (AppConfigure.Platform == JalneRen.MarketsPlatform.Vivo)
            {
                m_CurrentAdsPlatform = AdsPlatform.Vivo;
            }

            // Reached with Oppo or Vivo, which both initialise GarvoBexSDK from AdConfig and
            // register the reward-verified callback.
            if (m_CurrentAdsPlatform != AdsPlatform.None)
            {
                GarvoBexSDK.Init(currentAdConfig.AdsPlatform, currentAdConfig.AppId, currentAdConfig.ShowSplash, currentAdConfig.SplashId);
                GarvoBexCallback.RewardVerifyCompleteCallback = actionForRewardVerifyComplete;
                // Marked successful right after the Init call, without waiting for any
                // confirmation from the SDK.
                IsInitSuccess = true;
            }

            Debug.Log("m_CurrentAdsPlatform" + m_CurrentAdsPlatform);
        }

        #region 方法封装   

        /// <summary>
        /// 展示通用Banner接口   
        /// </summary>  
        public void ShowBanner(Layout layout)
        {
            Debug.Log("ShowBanner" + m_CurrentAdsPlatform + AdConfig.Instance().BannerId);
            if (m_CurrentAdsPlatform == AdsPlatform.None)
            {
                if (layout == Layout.Top)
                {
                    Polymer.PolyBaseApi.showBannerAdAtTop(AdConfig.Instance().BannerId);
                }
                else
                {
                    Polymer.PolyBaseApi.showBannerAdAtBottom(AdConfig.Instance().BannerId);
                }
            }
            else
            {
                // GarvoBexSDK markets size the banner from GameCanvas's advertisement rect,
                // converted to pixels by ShowCustomBanner.
                this.ShowCustomBanner(GameCanvas.Instance().AdvertisementRectTransform.rect, GameCanvas.Instance().GetComponent<Canvas>(), layout);
            }
        }

        /// <summary>   
        /// 隐藏通用Banner接口   
        /// </summary>
        public void HideBanner(Layout layout)
        {
            Debug.Log("HideBanner" + m_CurrentAdsPlatform);
            if (m_CurrentAdsPlatform == AdsPlatform.None)
            {
                if (layout == Layout.Top)
                {
                    Polymer.PolyBaseApi.hideBannerAdAtTop();
                }
                else
                {
                    Polymer.PolyBaseApi.hideBannerAdAtBottom();
                }
            }
            else
            {
                // On GarvoBexSDK markets the layout argument is ignored and the one banner is
                // hidden.
                GarvoBexSDK.HideBanner();
            }
        }

        /// <summary>
        /// 自定义宽高显示banner接口,可根据自身UI布局计算出banner的宽高   
        /// </summary> 
        public void ShowCustomBanner(Rect rect, Canvas canvas, Layout layout)
        {
            //从逻辑宽高转像素宽高   
            float scaleX = ((float)Screen.width) / canvas.GetComponent<CanvasScaler>().referenceResolution.x;
            // The scale maps canvas reference units to screen pixels on each axis. Example: with a
            // 1080x1920 reference and a 720x1280 screen, both scales are about 0.667, so a
            // 1080x150 rect becomes about 720x100 pixels.
            float scaleY = ((float)Screen.height) / canvas.GetComponent<CanvasScaler>().referenceResolution.y;
            // The int cast truncates, so fractional pixels are dropped rather than rounded.
            int width = (int)(rect.width * scaleX);
            int height = (int)(rect.height * scaleY);
            Debug.Log("GarvoBexSDKBanner" + AdConfig.Instance().BannerId);

            GarvoBexSDK.ShowBanner(AdConfig.Instance().BannerId, width, height, layout);
        }

     

        /// <summary>   
        /// 展示通用插屏广告接口   
        /// </summary>   
        public void ShowInterstitial()
        {
            Debug.Log("ShowInterstitial" + m_CurrentAdsPlatform + AdConfig.Instance().InterstitialId);

            if (m_CurrentAdsPlatform == AdsPlatform.None)
            {
                // If the interstitial is not loaded, the call does nothing and gives the caller no
                // signal.
                if (Polymer.PolyBaseApi.isInterstitialReady(AdConfig.Instance().InterstitialId))
                {
                    Polymer.PolyBaseApi.showInterstitialAd(AdConfig.Instance().InterstitialId);
                }
            }
            else
            {
                Debug.Log("GarvoBexSDKShowInterstitialAd" + AdConfig.Instance().InterstitialId);
                GarvoBexSDK.ShowInterstitialAd(AdConfig.Instance().InterstitialId);
            }

        }
        /// <summary>
        /// 展示通用视频广告接口
        /// </summary>
        public void ShowRewardVideo()
        {
            Debug.Log("ShowRewardVideo"+ m_CurrentAdsPlatform+ AdConfig.Instance().RewardVideoId);
            if (m_CurrentAdsPlatform == AdsPlatform.None)
            {
                // Readiness is checked without a placement id, even though the show call passes
                // RewardVideoId.
                if (Polymer.PolyBaseApi.isRewardReady())
                {
                    Polymer.PolyBaseApi.showRewardAd(AdConfig.Instance().RewardVideoId);
                }
            }
            else if (m_CurrentAdsPlatform == AdsPlatform.Vivo)
            {
                // Vivo reward requests are served as an interstitial through ShowInterstitial.
                ShowInterstitial();
            }
            else
            {
                Debug.Log("GarvoBexSDKShowRewardVideo" + AdConfig.Instance().RewardVideoId);
                GarvoBexSDK.ShowRewardAd(AdConfig.Instance().RewardVideoId);
            }
        }


        /// <summary>
        /// 推啊广告中间件专属，检测广告准备就绪情况
        /// </summary>
        /// <returns></returns>
        public bool IsRewardVideoReady()
        {
            if (m_CurrentAdsPlatform == AdsPlatform.None)
            {
                // Only the UPSDK path can report not ready; the other markets fall through to
                // true.
                return Polymer.PolyBaseApi.isRewardReady();
            }
            // On GarvoBexSDK platforms this always reports ready.
            return true;
        }

        /// <summary>
        /// 推啊广告中间件专属，检测广告准备就绪情况
        /// </summary>
        /// <returns></returns>
        public bool isInterstitialReady()
        {
            if (m_CurrentAdsPlatform == AdsPlatform.None)
            {
                return Polymer.PolyBaseApi.isInterstitialReady(AdConfig.Instance().InterstitialId);
            }
            // GarvoBexSDK markets are always reported as ready here.
            return true;
        }

        #endregion

        #region 回调事件  

        /// <summary>
        /// Shows the bottom banner only when loading has already finished; otherwise no banner is
        /// shown from this callback.
        /// </summary>
        private void actionForUPSDKInitFinished(bool success, string msg)
        {
            if (LoadingPanel.Instance().IsLoadingFinish)
            {
                ShowBanner(Layout.Bottom);
            }
            // IsInitSuccess takes whatever result the SDK reports, so it may be false on this
            // path.
            IsInitSuccess = success;
            Debug.Log("===> actionForUPSDKInitFinished Callback at: " + success +msg);
        }

        private void actionForUPInterstitialDidShow(string placeId, string msg)
        {
            Debug.Log("===> actionForUPInterstitialDidShow Callback at: " + placeId + msg);
        }

        private void actionForUPRewardDidGiven(string placeId, string msg)
        {
            Debug.Log("===> actionForUPRewardDidGiven Callback at: " + placeId + msg);

            if (RewardVideoGiven == null) return;
            RewardVideoGiven.Invoke();
        }


        private void actionForRewardFailed(string msg)
        {
            ShowInterstitial();
        }

        /// <summary>
        /// codeId is not inspected; any verified reward fires RewardVideoGiven.
        /// </summary>
        private void actionForRewardVerifyComplete(string codeId)
        {
            if (RewardVideoGiven == null) return;
            RewardVideoGiven.Invoke();
        }
        #endregion
    }
}
