/*
 * Sells an asset at a discount, credits the player, appends a history entry and queues a result
 * dialog.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// 买卖资产
    /// </summary>
    public class Asset : Panel
    {
        /// <summary>
        /// The player always gets 70% of value, truncated toward zero; e.g. 10000 gives 7000.
        /// </summary>
        public static void Sell(string desc,long value)
        {
            // Multiplying before dividing keeps whole-number precision. A negative value also
            // truncates toward zero, so -15 gives -10.
            var salePrice = value * 7 / 10;//折价处理
            Singleton<UserInfo>.Instance.UpdateMoney(salePrice);
            // The history entry and the dialog use separate localized keys with the same
            // arguments.
            var eventContent = Utility.Text.Format(Localization.L.GetString("我出售了{0},获得了¥{1}"), desc, Utility.Text.FormatNumber(salePrice));
            MonoSingleton<HistoryRecord>.Instance().Append(eventContent);
            MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("买卖资产"), Utility.Text.Format(Localization.L.GetString("你出售了{0},获得了¥{1}"), desc, Utility.Text.FormatNumber(salePrice)), Display.AddLast);
        }
    }
}
