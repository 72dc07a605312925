/*
 * Test MonoBehaviour for the ad bridge. Start assigns handlers to two of the static
 * GarvoBexCallback delegates, and those handlers log each event and echo it into DebugText. OnGUI
 * draws a two-column grid of immediate-mode buttons, and each button passes a hard-coded placement
 * id to a GarvoBexSDK show or hide call.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
namespace GarvoBex{
    public class Demo : MonoBehaviour
    {
        void Start()
        {
            // Assigning with = replaces any handler set earlier instead of adding to it.
            // GarvoBexGameObject invokes this delegate with the first entry of the Java message's
            // paramList.
            GarvoBexCallback.InterstitialShowCallback = (s)=>{
                Debug.Log(s+"InterstitialShowCallback");
                DebugText.text = "InterstitialShowCallback";
            };

            
            // The string argument is ignored here; the handler only shows that the event arrived.
            GarvoBexCallback.RewardVerifyCompleteCallback = (s)=>{
                Debug.Log("RewardVerifyCompleteCallback");
                DebugText.text = "RewardVerifyCompleteCallback";
            };
        
        }

        // Update is called once per frame
        void Update()
        {
        
        }
        void OnGUI()
        {
            // Each button is 320×100 pixels. The left column sits at x = 0 with y values 0, 100,
            // 200, 300 and 400, and the right column starts at x = 320.
            if (GUI.Button(new Rect(0, 0, 320, 100), "激励视频"))
            {
                // These calls do nothing until GarvoBexSDK.Init has created the manager.
                GarvoBexSDK.ShowRewardAd("YOUR_REWARD_PLACEMENT_ID");
            }

            if (GUI.Button(new Rect(0, 100, 320, 100), "插屏_大厅"))
            {
                GarvoBexSDK.ShowInterstitialAd("YOUR_LOBBY_INTERSTITIAL_PLACEMENT_ID");
            }

            if (GUI.Button(new Rect(0, 200, 320, 100), "插屏_游戏内死亡"))
            {
                GarvoBexSDK.ShowInterstitialAd("YOUR_DEATH_INTERSTITIAL_PLACEMENT_ID");
            }

            if (GUI.Button(new Rect(0, 300, 320, 100), "展示顶部横幅"))
            {
                // Requests a 400×100 banner. Layout reaches Java as its integer value, so Top and
                // Bottom differ only by that number.
                GarvoBexSDK.ShowBanner("YOUR_BANNER_PLACEMENT_ID", 400, 100, Layout.Top);
            }
     
            if (GUI.Button(new Rect(0, 400, 320, 100), "展示底部横幅"))
            {
                 GarvoBexSDK.ShowBanner("YOUR_BANNER_PLACEMENT_ID", 400, 100, Layout.Bottom);
            }
     
            if (GUI.Button(new Rect(320, 0, 320, 100), "隐藏所有横幅"))
            {
                 GarvoBexSDK.HideBanner();
            }

            if (GUI.Button(new Rect(320, 100, 320, 100), "展示全屏视频"))
            {
                GarvoBexSDK.ShowFullScreenVideo("YOUR_FULLSCREEN_VIDEO_PLACEMENT_ID",Orientation.Horizontal);
            }
        }

        /// <summary>
        /// Assign this in the Inspector: both callbacks write to it without a null check, so an
        /// unset reference throws when an event arrives.
        /// </summary>
        public Text DebugText;
    }
}
