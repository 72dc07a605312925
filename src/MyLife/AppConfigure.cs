/*
 * Applies global frame rate, quality, sleep and logging settings at startup. It then picks the
 * market from the package identifier into Platform, which Advertisement.Init reads, and
 * initialises JalneRenManager for Oppo and Vivo. LogEnable toggles logging and the LogHelper hook
 * together.
 */
using LitJson;
using JalneRen;
using UnityEngine;
namespace MyLife
{
    public class AppConfigure : UnityEngine.Object
    {
        public static string VersionCode;
        public static MarketsPlatform Platform;

        public static void Init()
        {
            // Unity honors targetFrameRate only when vSyncCount is 0, which the next line sets.
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 0;
            QualitySettings.antiAliasing = 0;
            QualitySettings.shadows = ShadowQuality.Disable;
            // -1 equals SleepTimeout.NeverSleep, so the screen stays on.
            Screen.sleepTimeout = -1;

            Debug.unityLogger.logEnabled = true;
            UnityTypeBindings.Register();

            DeviceGeneration.JudgeDevice();

            // Always yields "1.0".
            VersionCode = string.Format("{0}.{1}", 1, 0);
            Debug.Log("包名" + Application.identifier);
            // Any identifier other than the two market identifiers falls back to AndroidOffical.
            if(Application.identifier == "com.zenlelin.mylife.nearme.gamecenter")
            {
                Platform = MarketsPlatform.Oppo;
            }
            else if(Application.identifier == "com.zenlelin.mylife.vivo")
            {
                Platform = MarketsPlatform.Vivo;
            }
            else
            {
                Platform = MarketsPlatform.AndroidOffical;
            }
            // AndroidOffical has no case, so JalneRenManager is not initialised for it.
            switch (Platform)
            {
                case JalneRen.MarketsPlatform.Vivo:
                    JalneRenManager.Instance.Init(Platform, "VIVO_APP_KEY_PLACEHOLDER");
                    break;
                case JalneRen.MarketsPlatform.Oppo:
                    JalneRenManager.Instance.Init(Platform, "OPPO_APP_KEY_PLACEHOLDER");
                    break;
            }
        }

        public static void LogEnable()
        {
            // Init turns logging on without subscribing, so the first call turns logging off and
            // its removal does nothing. The second call turns it on and subscribes LogHelper.
            Debug.unityLogger.logEnabled = !Debug.unityLogger.logEnabled;

            if (Debug.unityLogger.logEnabled)
            {
                Application.logMessageReceived += LogHelper.ApplicationOnLogMessageReceived;
            }
            else
            {
                Application.logMessageReceived -= LogHelper.ApplicationOnLogMessageReceived;
            }
        }
    }
}
