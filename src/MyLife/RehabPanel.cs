/*
 * Builds the rehabilitation dialogs for three venues and resolves the player's choice in each: a
 * treatment centre, hypnosis and a mutual-help group. ShowRehabCenter, ShowHypnosis and
 * ShowAlcoholics each instantiate a GameCanvas dialog prefab under DialogContainer. They fill its
 * Header, Title and Content children with localized text, add option buttons whose click handlers
 * call a result method, and queue the dialog through Dialog.AddLast. The result methods destroy
 * the choice dialog first, then may hide panels, charge money, change addictions or health, append
 * a line to HistoryRecord and queue a tap-to-close outcome dialog. The state they share is the
 * UserInfo singleton: its Money, its Me.Addictions list of names and its YearData.
 */
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace MyLife
{
    /// <summary>
    /// 康复面板
    /// </summary>
    public class RehabPanel : Panel
    {
        public RehabPanel() { }

        /// <summary>
        /// Lists every current addiction with two priced treatment options each, or shows a notice
        /// when there is nothing to treat; the chosen option is resolved by ResultInfo.
        /// </summary>
        public void ShowRehabCenter()
        {

            List<string> addiction = Singleton<UserInfo>.Instance.Me.Addictions;
            // An empty addiction list takes this branch, so no treatment buttons are ever built
            // for it.
            if (addiction.Count < 1)
            {
                // A purely informational dialog uses the tap-to-destroy template and gets no
                // option buttons.
                GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform cus_tran = cus_bg.transform.Find("Dialog");
                cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("戒除中心");
                Transform cus_content = cus_tran.Find("Content");
                Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                text.text = Localization.L.GetString("你当前没有任何成瘾症状");
                MonoSingleton<Dialog>.Instance().AddLast(cus_bg);

            }
            else
            {
                // A choice dialog uses the plain CustomDialog template; it goes away only when one
                // of its buttons destroys cus_bg, either through ResultInfo or through DestroyCus.
                GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform cus_tran = cus_bg.transform.Find("Dialog");
                cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("康复");
                cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("戒除中心");
                Transform cus_content = cus_tran.Find("Content");
                Transform cus_option = cus_tran.Find("OptionContainer");

                // When the database lookup returns null the loop is skipped, and the dialog then
                // holds only its header, its title and the cancel button added after the loop.
                SickDatabase sickDatabase = Singleton<Database>.Instance.GetDatabase<SickDatabase>();
                if (sickDatabase != null)
                {
                    // Each addiction adds four text lines and two buttons, so two addictions give
                    // eight text lines and four treatment buttons ahead of the single cancel
                    // button.
                    foreach (var addicationName in addiction)
                    {
                        Addiction addicationInfo = sickDatabase.GetAddiction(addicationName);
                        Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                        text.text = Localization.L.GetString("你正患有") + addicationName;
                        Text text_app = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                        text_app.text = Localization.L.GetString("戒除中心给出了两套治疗方案");
                        Text text_nor = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                        // The addiction name comes before the localized label, and the cost is run
                        // through Utility.Text.FormatNumber before display.
                        text_nor.text = addicationName+Localization.L.GetString("普通疗法：¥") + Utility.Text.FormatNumber(addicationInfo.NormalCost);
                        Text text_lux = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                        text_lux.text = addicationName + Localization.L.GetString("专家疗法：¥") + Utility.Text.FormatNumber(addicationInfo.LuxuryCost);
                        Button btn_ok_nor = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
                        btn_ok_nor.transform.Find("Text").GetComponent<Text>().text = addicationName + Localization.L.GetString("普通疗法");
                        // The handler captures addicationInfo and addicationName, both of which
                        // are fresh on each pass of the loop, so every button charges for and
                        // cures only its own addiction.
                        btn_ok_nor.GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            // The whole dialog is passed in so that ResultInfo can destroy it,
                            // which closes every remaining option at once.
                            ResultInfo(addicationInfo.NormalCost, addicationInfo.NormalCureProbability, cus_bg, addicationName, addicationInfo);
                        });
                        Button btn_ok_lux = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
                        btn_ok_lux.transform.Find("Text").GetComponent<Text>().text = addicationName + Localization.L.GetString("专家疗法");
                        btn_ok_lux.GetComponent<Button>().onClick.AddListener(delegate ()
                        {
                            // Same handler as the normal option, but with the luxury cost and the
                            // luxury cure chance.
                            ResultInfo(addicationInfo.LuxuryCost, addicationInfo.LuxuryCureProbability, cus_bg, addicationName, addicationInfo);
                        });
                    }
                }
                // The cancel button is added after the loop, so it comes last in OptionContainer.
                Button btn_choice = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
                btn_choice.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
                btn_choice.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    DestroyCus(cus_bg);
                });
                MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
            }
        }

        /// <summary>
        /// Charges the chosen treatment's cost and rolls a cure against a percent chance. The
        /// outcome is shown in a tap-to-close dialog and written to the history. The addiction
        /// parameter is accepted but not read here.
        /// </summary>
        public void ResultInfo(int cost, int probability, GameObject cus, string name, Addiction addiction)
        {
            // Destroy is deferred by Unity until the end of the current frame, so the choice
            // dialog disappears as the outcome dialog appears.
            GameObject.Destroy(cus);
            // Panels are hidden before the money check, so they close even when the player cannot
            // pay; ShowResult hides them only on its paid path.
            HideAllPanel();
            // The comparison is strict, so money exactly equal to the cost is enough and leaves
            // zero. If money is short, nothing is charged and the addiction stays.
            if (Singleton<UserInfo>.Instance.Money < cost)
            {
                GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform cus_tran = cus_bg.transform.Find("Dialog");
                cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("钱不够");
                Transform cus_content = cus_tran.Find("Content");
                Text noticeText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                noticeText.text = Localization.L.GetString("你所拥有的钱不足以支付费用");
                Text costText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                costText.text = Localization.L.GetString("价格：¥") + Utility.Text.FormatNumber(cost);
                MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
            }
            else
            {
                // The charge is taken before the roll, so a failed treatment still costs the full
                // price.
                Singleton<UserInfo>.Instance.UpdateMoney(-cost);
                // MT19937 Real2 yields a value in [0, 1), and truncating it after scaling by 100
                // gives an integer from 0 to 99. With probability 30, the values 0 to 29 succeed,
                // which is 30 of 100 outcomes. A probability of 0 never cures and one of 100 or
                // more always cures.
                int p = (int)(MersenneTwister.MT19937.Real2() * 100f);
                if (p < probability)
                {
                    // List.Remove drops only the first entry equal to name, and does nothing if no
                    // entry matches.
                    Singleton<UserInfo>.Instance.Me.Addictions.Remove(name);
                    // Every successful cure clears this yearly flag.
                    Singleton<UserInfo>.Instance.YearData.IsAddication = false;
                    GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform cus_tran = cus_bg.transform.Find("Dialog");
                    cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                    cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("治疗结束");
                    Transform cus_content = cus_tran.Find("Content");
                    Text resultText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                    resultText.text = Localization.L.GetString("治疗成功");
                    Text detailText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                    detailText.text = Localization.L.GetString("你已经戒除了")+ name;
                    // The history line is worded differently from the dialog text, and it is
                    // stored through HistoryRecord.Append so it stays in the life record.
                    string historyText = Localization.L.GetString("进过长时间的成瘾戒除治疗，我不再患有") + name;
                    MonoSingleton<HistoryRecord>.Instance().Append(historyText);
                    MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
                }
                else
                {
                    // On failure Me.Addictions is left as it was; the only lasting effects are the
                    // deducted money and the history line.
                    GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform cus_tran = cus_bg.transform.Find("Dialog");
                    cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                    cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("治疗结束");
                    Transform cus_content = cus_tran.Find("Content");
                    Text resultText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                    resultText.text = Localization.L.GetString("治疗失败");
                    Text detailText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                    detailText.text = Localization.L.GetString("你仍然患有")+ name;
                    string historyText = Localization.L.GetString("治疗失败了，我仍然患有") + name;
                    MonoSingleton<HistoryRecord>.Instance().Append(historyText);
                    MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
                }
            }
        }

        /// <summary>
        /// Offers a fixed-price hypnosis session, whose outcome is handled by ShowResult.
        /// </summary>
        public void ShowHypnosis()
        {
            // The price is a fixed value. It is shown as a plain number, not through FormatNumber
            // as the treatment costs are.
            int price = 107;
            GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform cus_tran = cus_bg.transform.Find("Dialog");
            cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("康复");
            cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("催眠治疗");
            Transform cus_content = cus_tran.Find("Content");
            // The addiction list here is display only: hypnosis is offered whether or not the
            // player has any addictions, and its result never reads or changes the list.
            List<string> addiction = Singleton<UserInfo>.Instance.Me.Addictions;
            if (addiction.Count < 1)
            {
                Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                text.text = Localization.L.GetString("你当前没有任何成瘾症状");
            }
            else
            {
                foreach (string addictionName in addiction)
                {
                    Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                    text.text = Localization.L.GetString("你正患有") + addictionName;
                }
            }
            // These lines come after the addiction lines, so they close the Content text whichever
            // branch ran above.
            Text tryText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
            tryText.text = Localization.L.GetString("不管怎样，还是试试催眠吧");
            Text priceText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
            priceText.text = Localization.L.GetString("价格：¥") + price;
            Transform cus_option = cus_tran.Find("OptionContainer");
            Button btn_ok = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
            btn_ok.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("求取仙药");
            btn_ok.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // ShowResult receives the choice dialog so it can destroy it before showing the
                // outcome.
                ShowResult(cus_bg,price);
            });
            Button btn_choice = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
            btn_choice.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            btn_choice.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                DestroyCus(cus_bg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
        }

        /// <summary>
        /// Closes a choice dialog without charging or changing any state; the cancel button in each
        /// of the three choice dialogs uses it.
        /// </summary>
        private void DestroyCus(GameObject cus)
        {
            GameObject.Destroy(cus);
        }

        /// <summary>
        /// Resolves the hypnosis purchase. It closes the choice dialog, then either reports a
        /// shortfall or charges the price and grants a random health gain.
        /// </summary>
        private void ShowResult(GameObject cus, int price)
        {
            GameObject.Destroy(cus);
            // On a shortfall there is no charge and no HideAllPanel; only the notice dialog
            // appears, and the choice dialog is already destroyed.
            if (Singleton<UserInfo>.Instance.Money < price)
            {
                GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform cus_tran = cus_bg.transform.Find("Dialog");
                cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("钱不够");
                Transform cus_content = cus_tran.Find("Content");
                Text noticeText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                noticeText.text = Localization.L.GetString("你所拥有的钱不足以支付本次催眠的费用");
                Text priceText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                priceText.text = Localization.L.GetString("价格：¥") + price;
                MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
            }
            else
            {
                // Panels are hidden only once payment is certain.
                HideAllPanel();
                Singleton<UserInfo>.Instance.UpdateMoney(-price);
                GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform cus_tran = cus_bg.transform.Find("Dialog");
                cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("催眠治疗");
                Transform cus_content = cus_tran.Find("Content");
                Text resultText = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                resultText.text = Localization.L.GetString("你经过催眠，睡了一个好觉");
                // Unity's integer Random.Range excludes its upper bound, so the gain is 0 to 5
                // inclusive, and a roll of 0 means the player pays for no health change.
                int health = Random.Range(0, 6);
                // Only health changes here; addictions are not touched, whatever the choice dialog
                // listed.
                Singleton<UserInfo>.Instance.UpdateHealth(health);
                string historyText = Localization.L.GetString("我经过催眠睡一了个好觉");
                MonoSingleton<HistoryRecord>.Instance().Append(historyText);
                MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
            }
        }



        /// <summary>
        /// Shows the mutual-help group dialog. There is no price and no money check, and attending
        /// is resolved by ShowAlcoholicsResult.
        /// </summary>
        public void ShowAlcoholics()
        {
            GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform cus_tran = cus_bg.transform.Find("Dialog");
            cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("康复");
            cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("互助协会");
            Transform cus_content = cus_tran.Find("Content");
            // As in ShowHypnosis, the list only feeds the displayed lines; the invitation is
            // offered even when it is empty.
            List<string> addiction = Singleton<UserInfo>.Instance.Me.Addictions;
            if (addiction.Count < 1)
            {
                Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                text.text = Localization.L.GetString("你当前没有任何成瘾症状");
            }
            else
            {
                foreach (string addictionName in addiction)
                {
                    Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
                    text.text = Localization.L.GetString("你正患有") + addictionName;
                }
            }
            Text text_text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
            text_text.text = Localization.L.GetString("要不参加宴会试试？");
            Transform cus_option = cus_tran.Find("OptionContainer");
            Button btn_ok = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
            btn_ok.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("参加宴会");
            btn_ok.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // The choice dialog is handed over so the result method can destroy it before
                // showing the outcome.
                ShowAlcoholicsResult(cus_bg);
            });
            Button btn_choice = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, cus_option);
            btn_choice.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            btn_choice.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                DestroyCus(cus_bg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
        }

        /// <summary>
        /// Attending changes no money, health or addiction state. Its only lasting effect is the
        /// history line, followed by a tap-to-close outcome dialog.
        /// </summary>
        private void ShowAlcoholicsResult(GameObject cus)
        {
            GameObject.Destroy(cus);
            // Unlike the paid options, this one has no condition to check, so panels are always
            // hidden on attending.
            HideAllPanel();
            GameObject cus_bg = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform cus_tran = cus_bg.transform.Find("Dialog");
            cus_tran.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
            cus_tran.Find("Title").GetComponent<Text>().text = Localization.L.GetString("互助宴会");
            Transform cus_content = cus_tran.Find("Content");
            Text text = GameObject.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cus_content);
            text.text = Localization.L.GetString("宴会上你了解到了成瘾症状的痛苦");
            string historyText = Localization.L.GetString("我参加了互助协会的宴会，了解到了成瘾症状的痛苦");
            MonoSingleton<HistoryRecord>.Instance().Append(historyText);
            MonoSingleton<Dialog>.Instance().AddLast(cus_bg);
        }
    }
}
