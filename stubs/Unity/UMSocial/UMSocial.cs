// Stand-in for the UMSocial share SDK: DirectShare checks that the image file exists and calls back 200, or 404 when it is missing.
using System.IO;
using UnityEngine;

namespace Share
{
    // The share target; declared here because the SDK's signature takes it.
    public enum Platform
    {
        WEIXIN,
        WEIXIN_CIRCLE
    }
}

namespace UMSocial
{
    public delegate void ShareDelegate(Share.Platform platform, int stCode, string errorMsg);

    public static class UMSocial
    {
        public static void DirectShare(Share.Platform platform, string text, string imagePath, string title, string targetUrl,
            ShareDelegate callback)
        {
            Debug.Log("[UMSocial] share to " + platform + ": " + text + " " + imagePath);
            if (callback == null)
            {
                return;
            }
            if (File.Exists(imagePath))
            {
                callback(platform, 200, string.Empty);
            }
            else
            {
                callback(platform, 404, "image not found: " + imagePath);
            }
        }
    }
}
