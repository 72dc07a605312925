/*
 * Offers a lottery purchase dialog and resolves the draw. ShowLotteryDialog rolls a jackpot once
 * and displays it. Both the one-ticket and ten-ticket buttons pass that same amount to LotteryNow,
 * so any payout matches the shown pool. LotteryNow charges 5 per ticket, wins with odds of
 * ticketCount in a million, and may request a random Lottery event.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class LotteryPanel : MonoBehaviour
    {
        public void ShowLotteryDialog()
        {
            GameObject customBg = Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("运气");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("福利彩票");
            Transform content = dialog.Find("Content");
            // The random value is scaled by 80,000,000 and shifted by 20,000,000. The result is
            // divided by 10, truncated and multiplied by 10, rounding the pool down to a multiple
            // of 10; a value of 0.5 gives 60,000,000.
            int bonus = (int)((Utility.RandomSequence.GetValue(30) * 80000000f + 20000000f) / 10f) * 10;
            Text contentText0 = Instantiate(GameCanvas.Instance().Text, content);
            contentText0.text = L.GetString("要买彩票试试运气吗？");
            Text contentText1 = Instantiate(GameCanvas.Instance().Text, content);
            contentText1.text = L.GetString("每张：5元");
            Text contentText2 = Instantiate(GameCanvas.Instance().Text, content);
            contentText2.text = Utility.Text.Format(L.GetString("奖池：{0}元"), bonus);

            Transform optionContainer = dialog.Find("OptionContainer");
            Button opt0 = Instantiate(GameCanvas.Instance().Option, optionContainer);
            opt0.transform.Find("Text").GetComponent<Text>().text = L.GetString("买一张");
            opt0.onClick.AddListener(() =>
            {
                LotteryNow(1, bonus);
                GameObject.Destroy(customBg);
            });

            Button opt1 = Instantiate(GameCanvas.Instance().Option, optionContainer);
            opt1.transform.Find("Text").GetComponent<Text>().text = L.GetString("给我来十张！");
            opt1.onClick.AddListener(() =>
            {
                LotteryNow(10, bonus);
                GameObject.Destroy(customBg);
            });

            Dialog.Instance().AddLast(customBg, AnimType.Scale);
        }

        public void LotteryNow(int ticketCount, int bonus)
        {
            Panel.HideAllPanel();
            // Ten tickets cost 50. The purchase is all-or-nothing, so with 30 money no ticket is
            // bought.
            int cost = ticketCount * 5;
            if (UserInfo.Instance.Money >= cost)
            {
                UserInfo.Instance.UpdateMoney(-cost);
                // Real2 draws from [0, 1), so the win chance is ticketCount in 1,000,000: 0.0001%
                // for one ticket and 0.001% for ten.
                if (MersenneTwister.MT19937.Real2() * 1000000 < ticketCount)
                {
                    Dialog.Instance().ShowResultDialog(L.GetString("恭喜你"), "你中了头等奖!", Display.AddLast);
                    UserInfo.Instance.UpdateMoney(bonus);
                }
                else
                {
                    Dialog.Instance().ShowResultDialog(L.GetString("很遗憾"), "你没有中奖，下次再来哟!", Display.AddLast);
                }

                // This check runs on every paid purchase, win or lose. The event is requested only
                // when IsFirstDoSomething reports true for this key and a 50% roll passes.
                if (UserInfo.Instance.YearData.IsFirstDoSomething("Lottery") && MersenneTwister.MT19937.Real2() < .5)
                {
                    EventTimeline.Instance().RandomForEvent("Lottery");
                }
            }
            else
            {
                Dialog.Instance().ShowNoMoneyDialog();
            }
        }
    }
}
