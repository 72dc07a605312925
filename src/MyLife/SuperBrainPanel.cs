/*
 * Runs a paid quiz minigame as a chain of modal dialogs: an entry check, a fee prompt, a payment
 * step, then one question after another until the player answers wrongly, quits or reaches the top
 * prize. Each button callback destroys its own dialog and calls the next method. Control runs
 * EnterSuperBrain, SureEnterSuperBrainPanel, ActionSuperBrain, then ActionQuestion, which leads to
 * RealAnswer or ErrorAnswer. RealAnswer goes back to ActionQuestion, or on to SureFiveAsk or
 * GiveBestMoney. The running correct count and the current prize live on the shared UserInfo
 * singleton as RightNumber and AllBrainMoney. The panel itself only remembers which questions this
 * session has already asked.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System;
using Localization;
namespace MyLife
{
    
    public class SuperBrainPanel : MonoBehaviour
    {
        //超级大脑
        //题目
        private QuestionDatabase m_QuestionDatabase;
        /// <summary>
        /// Hash codes of questions already shown this session; ActionQuestion keeps redrawing until
        /// it gets one not in this list. It is cleared only when a new session passes the entry
        /// check in EnterSuperBrain.
        /// </summary>
        private List<int> m_QuestionHashCodes;
        private void Start()
        {
            // ActionQuestion relies on both the cached database and the list, so the question flow
            // must not start before Start has run.
            m_QuestionDatabase = Singleton<Database>.Instance.GetDatabase<QuestionDatabase>();
            m_QuestionHashCodes = new List<int>();
        }

        private void Update()
        {

        }
        //绑定按钮事件函数
        public void EnterSuperBrain()
        {
            // Entry needs both checks: the year's first SuperBrain attempt and a coin flip, since
            // Real2 yields a value in [0, 1) and passes about half the time. Because of &&, the
            // random number is drawn only when the first check passes.
            if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("SuperBrain") && MersenneTwister.MT19937.Real2() < 0.5f)
            {
                // Starting a fresh session empties the seen list, so questions from an earlier run
                // can come up again.
                m_QuestionHashCodes.Clear();
                SureEnterSuperBrainPanel();
            }
            else
            {
                // Failing either check shows this refusal instead. The tap-to-destroy prefab wraps
                // its panel in a child named "Dialog", so Header, Title and Content are looked up
                // under it.
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");
                dialog.Find("Title").GetComponent<Text>().text = L.GetString("抱歉");
                Transform content = dialog.Find("Content");

                Text tempText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                tempText.text = L.GetString("您未通过审批，无法参与超级大脑活动");
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
        }

        public void SureEnterSuperBrainPanel()
        {
            // The entry fee is shown in this prompt and passed to ActionSuperBrain, which charges
            // it. The prize formulas in SureFiveAsk and GiveBestMoney use the same base, written
            // there as a literal 2000.
            int price = 2000;
            //弹出对话框
            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");   //标题
            dialog.transform.Find("Title").GetComponent<Text>().text = L.GetString("入场");

            // The no-destroy prefab already has a Content/Text child and an OptionContainer/Option
            // button, which are filled in here; only the extra text lines and the second button
            // are instantiated.
            Transform content = dialog.transform.Find("Content");
            Text tempText = content.Find("Text").GetComponent<Text>();
            tempText.text = L.GetString("是否确定参加超级大脑活动");
            Text priceText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            priceText.text = L.GetString("入场费：¥") + Utility.Text.FormatNumber(price);
            Text tipText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            tipText.text = L.GetString("温馨提示：答对五题获得奖励，之后，每对一题奖金增加，回答错误，奖金清零，选择放弃，获得当前所有奖金,最高奖励可达千万");
            Transform optionContainer = dialog.transform.Find("OptionContainer");

            Transform option = optionContainer.Find("Option");
            option.transform.Find("Text").GetComponent<Text>().text = L.GetString("确定");
            // Confirm closes this prompt before charging, so the payment or no-money dialog
            // replaces it.
            option.GetComponent<Button>().onClick.AddListener(
                delegate { Destroy(dialog);
                    ActionSuperBrain(price);
                });

            Button noOption = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            noOption.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            noOption.GetComponent<Button>().onClick.AddListener(delegate { Destroy(dialog); });
            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }

        public void ActionSuperBrain(int price)
        {
            // The balance is checked before anything is deducted; with too little money the
            // session stops here and RightNumber is left untouched.
            if (Singleton<UserInfo>.Instance.Money < price)
            {
                MonoSingleton<Dialog>.Instance().ShowNoMoneyDialog();
                return;
            }
            // A negative amount deducts the fee. Nothing in this flow refunds it, including when
            // the player later answers wrongly.
            Singleton<UserInfo>.Instance.UpdateMoney(-price);
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");   //标题
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("入场");
            Transform content = dialog.Find("Content");

            Text tempText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            tempText.text = L.GetString("准备好哦，马上开始答题了");

            Transform optionContainer = dialog.Find("OptionContainer");
            Button option = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option.transform.Find("Text").GetComponent<Text>().text = L.GetString("确定");
            option.GetComponent<Button>().onClick.AddListener(delegate { Destroy(customBg);
                ActionQuestion();
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        public void ActionQuestion()
        {
            Question question;
            //避免重复
            do
            {
                // Draws until a question's hash code has not been seen this session, then records
                // it so the same question is not drawn again before the list is cleared.
                question = m_QuestionDatabase.RandomSuperBrainQuestions();
            } while (m_QuestionHashCodes.Contains(question.GetHashCode()));
            m_QuestionHashCodes.Add(question.GetHashCode());

            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);

            dialog.transform.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");   //标题
            dialog.transform.Find("Title").GetComponent<Text>().text = L.GetString("请看题");    //题干

            Transform content = dialog.transform.Find("Content");
            // With empty Content, the prefab's existing text is left as it is.
            if (!string.IsNullOrEmpty(question.Content))
            {
                Text questionText = content.Find("Text").GetComponent<Text>();
                questionText.text = question.Content;
            }


            //选项
            Transform optionContainer = dialog.transform.Find("OptionContainer");



            // The first entry of question.Answer is always the correct answer: it reuses the
            // prefab's own Option button and counts toward RightNumber. Each later entry gets a
            // new button that leads to ErrorAnswer.
            for (int i = 0; i < question.Answer.Count; i++)
            {
                string answer = question.Answer[i];
                Button answerButton;
                if (i == 0)
                {
                    answerButton = optionContainer.Find("Option").GetComponent<Button>();
                    answerButton.onClick.AddListener(delegate
                    {
                        Destroy(dialog);
                        // The count is raised before RealAnswer runs, so RealAnswer sees a total
                        // that includes this answer.
                        Singleton<UserInfo>.Instance.RightNumber++;
                        RealAnswer();
                    });
                }
                else
                {
                    answerButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    answerButton.onClick.AddListener(delegate { Destroy(dialog);
                        ErrorAnswer();
                    });
                }
                answerButton.transform.Find("Text").GetComponent<Text>().text = answer;
            }


            //随机的顺序
            for (int i = 0; i < optionContainer.childCount; i++)
            {
                // Moves each button to the sibling position returned by
                // Utility.Random.GetRandom(childCount), so the correct one is not fixed at the
                // top. The click handlers are already attached, so reordering does not change
                // which button is right.
                Transform button = optionContainer.GetChild(i);
                button.SetSiblingIndex(Utility.Random.GetRandom(optionContainer.childCount));
            }

            if (question.Icon != null)
            {
                Image image = Instantiate(MonoSingleton<GameCanvas>.Instance().Image, optionContainer);
                image.sprite = question.Icon;
                image.rectTransform.sizeDelta = new Vector2(256, 256);
                // The image is added after the shuffle and moved to index 0, so it comes first in
                // the container, ahead of the answers, and is never mixed in with them.
                image.transform.SetSiblingIndex(0);
            }

            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }

        public void RealAnswer()
        {
            // Thresholds on the running count: 15 or more correct ends with the top prize, 5 to 14
            // offers the continue-or-quit choice with a growing prize, and fewer than 5 goes
            // straight to the next question with nothing banked yet.
            if (Singleton<UserInfo>.Instance.RightNumber > 14)
            {
                GiveBestMoney();
            }
            else if (Singleton<UserInfo>.Instance.RightNumber > 4 && Singleton<UserInfo>.Instance.RightNumber < 15)
            {
                SureFiveAsk();
            }
            else
            {
                ActionQuestion();
                
            }
        }

        /// <summary>
        /// The top prize is fixed at 2000 × 2^15 = 65,536,000, which fits in an int. It is stored
        /// in AllBrainMoney, added to the player's money and logged to history. The count is reset
        /// before all panels are hidden.
        /// </summary>
        public void GiveBestMoney()
        {
            //最大的获得金融
            int mostMoney = 2000 * (int)Math.Pow(2, 15);
            Singleton<UserInfo>.Instance.AllBrainMoney = mostMoney;
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");   //标题
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("游戏结束");    //题干
            Transform content = dialog.Find("Content");
            Text prizeText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            prizeText.text = L.GetString("恭喜获得最高大奖¥") + Utility.Text.FormatNumber(Singleton<UserInfo>.Instance.AllBrainMoney);
            Singleton<UserInfo>.Instance.UpdateMoney(Singleton<UserInfo>.Instance.AllBrainMoney);


            string tempHistory = L.GetString("参加超级大脑活动，获得了最高大奖¥") + Utility.Text.FormatNumber(Singleton<UserInfo>.Instance.AllBrainMoney);
            MonoSingleton<HistoryRecord>.Instance().Append(tempHistory);
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            // Resetting the count lets the next session start from zero; GiveUpAnswer and
            // ErrorAnswer do the same.
            Singleton<UserInfo>.Instance.RightNumber = 0;
            Panel.HideAllPanel();
        }

        /// <summary>
        /// The prize doubles with each correct answer past four: 2000 × 2^(RightNumber − 4). So 5
        /// correct gives 4,000, 6 gives 8,000 and 14 gives 2,048,000. The value is only stored in
        /// AllBrainMoney here; nothing is paid until the player quits through GiveUpAnswer.
        /// </summary>
        public void SureFiveAsk()
        {
            int mostMoney = 0;
            //一次两倍
            mostMoney = 2000 * (int)Math.Pow(2, Singleton<UserInfo>.Instance.RightNumber - 4);
            
            Singleton<UserInfo>.Instance.AllBrainMoney = mostMoney;
            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");   //标题
            dialog.transform.Find("Title").GetComponent<Text>().text = L.GetString("战绩");    //题干
            Transform content = dialog.transform.Find("Content");

            Text tempText = content.Find("Text").GetComponent<Text>();
            tempText.text = L.GetString("您当前答对题数：") + Singleton<UserInfo>.Instance.RightNumber;

            Text continueText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            continueText.text = L.GetString("请问是否继续");

            Text prizeText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            prizeText.text = L.GetString("当前奖金数：¥") + Utility.Text.FormatNumber(Singleton<UserInfo>.Instance.AllBrainMoney);
            //选项
            Transform optionContainer = dialog.transform.Find("OptionContainer");
            Transform option = optionContainer.Find("Option");
            option.transform.Find("Text").GetComponent<Text>().text = L.GetString("继续");
            // Continuing asks another question with the prize still unpaid, so a wrong answer
            // there loses it.
            option.GetComponent<Button>().onClick.AddListener(delegate { Destroy(dialog);
                ActionQuestion();
            });

            Button noOption = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            noOption.transform.Find("Text").GetComponent<Text>().text = L.GetString("还是算了吧");
            noOption.GetComponent<Button>().onClick.AddListener(delegate { Destroy(dialog);
                GiveUpAnswer();
            });

            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }

        /// <summary>
        /// Called from SureFiveAsk's quit button, so AllBrainMoney holds the prize that dialog just
        /// showed. That amount is added to the player's money and written to history.
        /// </summary>
        public void GiveUpAnswer()
        {
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");   //标题
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("游戏结束");    //题干
            Transform content = dialog.Find("Content");
            Text prizeText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            prizeText.text = L.GetString("恭喜获得¥") + Utility.Text.FormatNumber(Singleton<UserInfo>.Instance.AllBrainMoney);
            Singleton<UserInfo>.Instance.UpdateMoney(Singleton<UserInfo>.Instance.AllBrainMoney);


            string tempHistory = L.GetString("参加超级大脑活动，获得了¥") + Utility.Text.FormatNumber(Singleton<UserInfo>.Instance.AllBrainMoney);
            MonoSingleton<HistoryRecord>.Instance().Append(tempHistory);
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            Singleton<UserInfo>.Instance.RightNumber = 0;
            Panel.HideAllPanel();
        }

        /// <summary>
        /// Ends the session with no payout: AllBrainMoney is not added to money, only a history
        /// line is written and RightNumber goes back to 0.
        /// </summary>
        public void ErrorAnswer()
        {
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("超级大脑");    //标题
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("可惜");    //题干
            Transform content = dialog.Find("Content");

            Text resultText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            resultText.text = L.GetString("回答错误，无法获得奖金");

            string tempHistory = L.GetString("答题失败了，没有获得奖金");
            MonoSingleton<HistoryRecord>.Instance().Append(tempHistory);
            Singleton<UserInfo>.Instance.RightNumber = 0;
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            Panel.HideAllPanel();
        }
    }
}
