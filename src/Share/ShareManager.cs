/*
 * Shares an image to a UMSocial platform by writing it as a PNG under
 * Application.persistentDataPath and then passing that file path to DirectShare. One method
 * captures the current screen; the other uses the "Share" texture from Resources. Each call
 * overwrites the earlier file of the same name. Results are only logged: a status code of 200
 * counts as success, and anything else counts as failure.
 */
using System.IO;
using UMSocial;
using UnityEngine;

namespace Share
{
    public class ShareManager : MyLife.Singleton<ShareManager>
    {
        private ShareManager()
        {
        }

        public void ShareScreenCapture(Platform platform)
        {
            // The screen is read back and written now, before the share below starts. The
            // "Sceenshot.png" spelling must match the share path below.
            File.WriteAllBytes(Application.persistentDataPath + "/Sceenshot.png", ScreenCapture.CaptureScreenshotAsTexture().EncodeToPNG());


            ShareDelegate action = (p, stCode, errorMsg) =>
            {
                if (stCode == 200)
                {
                    Debug.Log(p + "分享成功" + errorMsg);
                }
                else
                {
                    Debug.Log(p + "分享失败" + errorMsg);
                }
            };

            UMSocial.UMSocial.DirectShare(platform, "第二人生", Application.persistentDataPath + "/Sceenshot.png", string.Empty, string.Empty, action);
        }
        public void ShareMarketingPic(Platform platform)
        {
            // EncodeToPNG requires the texture to be imported as readable. If no "Share" asset
            // exists, Load returns null and the next line throws.
            Texture2D texture2D = Resources.Load<Texture2D>("Share");
            File.WriteAllBytes(Application.persistentDataPath + "/MarketingPic.png", texture2D.EncodeToPNG());
            ShareDelegate action = (p, stCode, errorMsg) =>
            {
                if (stCode == 200)
                {
                    Debug.Log(p + "分享成功" + errorMsg);
                }
                else
                {
                    Debug.Log(p + "分享失败" + errorMsg);
                }
            };

            // The path must match the file written above, or the share finds no image.
            UMSocial.UMSocial.DirectShare(platform, "第二人生", Application.persistentDataPath + "/MarketingPic.png", string.Empty, string.Empty, action);
        }
    }
}
