/*
 * Labels the device as a tablet or a phone from its physical screen diagonal, worked out from
 * pixel size and Screen.dpi. AppConfigure.Init calls JudgeDevice at startup. IsiPhoneX is never
 * assigned here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class DeviceGeneration {

        public static bool IsiPhoneX = false;
        public static bool IsPad = false;

        
        /// <summary>
        /// iPhone型号变更适配.
        /// </summary>
        public static void JudgeDevice()
        {
            // Example: a 1080x1920 screen at 420 dpi has a pixel diagonal of about 2203, which
            // gives about 5.2 inches, so it counts as a phone. Unity reports dpi 0 when it is
            // unknown, which makes the result infinite and counts the device as a tablet.
            float diagonalInches = Mathf.Sqrt(((float)Screen.width) * Screen.width + ((float)Screen.height) * Screen.height) / Screen.dpi;
            Debug.Log("ScreenWidth:" + Screen.width + ",ScreenHeight:" + Screen.height + ",ScreenDpi:" + Screen.dpi);
            if (diagonalInches >= 7) {
                IsPad = true;
                Debug.Log("安卓平板");
            }
            else {
                IsPad = false;
                Debug.Log("安卓手机");
            }
        }

    }
}
