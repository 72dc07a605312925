/*
 * Two button handlers that share the marketing picture through the ShareManager singleton, one to
 * WEIXIN and one to WEIXIN_CIRCLE.
 */
using UnityEngine;

namespace MyLife
{
    public class SharePanel : Panel
    {
        public void ShareToWeiXin()
        {
            Singleton<Share.ShareManager>.Instance.ShareMarketingPic(Share.Platform.WEIXIN);
        }

        public void ShareToWeiXinCircle()
        {
            Singleton<Share.ShareManager>.Instance.ShareMarketingPic(Share.Platform.WEIXIN_CIRCLE);
        }

    }
}
