/*
 * Holds constants for choosing an SDK zone and the states of a privacy-authorization flow.
 */
namespace Polymer
{
    public class UPConstant
    {
        public const int SDKZONE_FOREIGN = 0;
        public const int SDKZONE_CHINA   = 1;
        public const int SDKZONE_AUTO    = 2;
        #region enum
        public enum UPAccessPrivacyInfoStatusEnum
        {
            /// <summary>
            /// Only the first member has an explicit value; the later ones follow as 1, 2 and 3.
            /// </summary>
            UPAccessPrivacyInfoStatusUnkown  = 0,   //授权流程还没有执行
            UPAccessPrivacyInfoStatusAccepted,         //获取到了用户明确的授权（弹窗问题用户后选择的授权）
            UPAccessPrivacyInfoStatusDefined,          //不需要弹窗就已经是授权的样子（渠道不需要问，直接可以授权）
            UPAccessPrivacyInfoStatusFailed           //授权流程已经完成，但是用户没有授权
        }

        #endregion
    }
}
