/*
 * Runs the driving-license exam as dialogs built from GameCanvas prefabs. ShowDrivingLicenseDialog
 * checks whether the player's Major list already holds the license entry. If not, it offers
 * enrollment, optionally charging 2000, and on enrollment passes a random question from
 * QuestionDatabase to ShowQuestion. ShowQuestion shows the answers in shuffled order and treats
 * the answer at index 0 as correct. A correct pick adds the license entry to Major, so later calls
 * take the driving-age branch instead. Dialogs are handed to Dialog.AddLast and destroyed by their
 * own option buttons.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class DrivingLicensePanel : MonoBehaviour
    {
        public void ShowDrivingLicenseDialog(bool needCost)
        {
            // The Major list serves as the record of held qualifications; ShowQuestion adds this
            // same string on a correct answer.
            if (!UserInfo.Instance.Me.Major.Contains("机动车驾驶证"))
            {
                // 弹出对话框询问玩家是否去拿驾照
                GameObject customBg = Instantiate(GameCanvas.Instance().CustomDialog,
                    GameCanvas.Instance().DialogContainer);
                // The flag is set as soon as the prompt opens, before the player has chosen
                // anything.
                UserInfo.Instance.isFirstDriverLicences = true;
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("驾照");
                dialog.Find("Title").GetComponent<Text>().text = L.GetString("驾照考试");
                Transform content = dialog.Find("Content");
                Text contentText0 = Instantiate(GameCanvas.Instance().Text, content);
                contentText0.text = L.GetString("要考驾照吗？");
                // This line only informs the player; the actual charge happens in the enroll
                // listener below.
                if (needCost)
                {
                    Text contentText1 = Instantiate(GameCanvas.Instance().Text, content);
                    contentText1.text = L.GetString("花费：2000元");
                }

                Transform optionContainer = dialog.Find("OptionContainer");
                QuestionDatabase questionDatabase = Database.Instance.GetDatabase<QuestionDatabase>();
                // Without a QuestionDatabase the enroll button is never created, so only the
                // postpone option appears.
                if (questionDatabase != null)
                {
                    Button opt1 = Instantiate(GameCanvas.Instance().Option, optionContainer);
                    opt1.transform.Find("Text").GetComponent<Text>().text = L.GetString("报名参加");
                    opt1.onClick.AddListener(()=> 
                    {
                        // needCost is captured by the lambda, so the charge rule is fixed when the
                        // dialog is built. With 1500 money and needCost true, the no-money dialog
                        // appears and nothing is deducted. With 2500, 2000 is deducted, leaving
                        // 500, before the question opens.
                        if (needCost)
                        {
                            if (UserInfo.Instance.Money >= 2000L)
                            {
                                UserInfo.Instance.UpdateMoney(-2000);
                                ShowQuestion(questionDatabase.RandomDrivingLicenseQuestion());
                            }
                            else
                            {
                                Dialog.Instance().ShowNoMoneyDialog();
                            }
                        }
                        else
                        {
                            ShowQuestion(questionDatabase.RandomDrivingLicenseQuestion());
                        }
                        // This runs on every branch, so the prompt closes even when the player
                        // could not pay.
                        GameObject.Destroy(customBg);
                    });
                }

                Button opt2 = Instantiate(GameCanvas.Instance().Option, optionContainer);
                opt2.transform.Find("Text").GetComponent<Text>().text = L.GetString("以后再说");
                opt2.onClick.AddListener(()=> { GameObject.Destroy(customBg); });

                Dialog.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                Dialog.Instance().ShowResultDialog(L.GetString("驾照"),
                    Utility.Text.Format(L.GetString("你已经拿到驾照{0}年了"), UserInfo.Instance.DrivingAge),
                    Display.AddLast);
            }
        }

        public void ShowQuestion(Question question)
        {
            GameObject customBg = Instantiate(GameCanvas.Instance().CustomDialog,
                GameCanvas.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("驾照");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("请看题");

            Transform content = dialog.Find("Content");
            if (!string.IsNullOrEmpty(question.Content))
            {
                Text contentText = Instantiate(GameCanvas.Instance().Text, content);
                contentText.text = question.Content;
            }

            Transform optionContainer = dialog.Find("OptionContainer");
            for (int i = 0; i < question.Answer.Count; i++)
            {
                string opt = question.Answer[i];
                Button optionButton = Instantiate(GameCanvas.Instance().Option, optionContainer);
                optionButton.transform.Find("Text").GetComponent<Text>().text = opt;
                // Index 0 is the correct answer; the sibling shuffle below randomizes where it
                // appears on screen.
                if (i == 0)
                {
                    optionButton.onClick.AddListener(() =>
                    {
                        GameObject.Destroy(customBg);
                        HistoryRecord.Instance().Append(L.GetString("我成功拿到了驾照"));
                        Dialog.Instance().ShowResultDialog(L.GetString("回答正确"), L.GetString("你通过了驾照考试"), Display.AddLast);
                        // This entry is what sends later ShowDrivingLicenseDialog calls to the
                        // already-licensed branch.
                        UserInfo.Instance.Me.Major.Add("机动车驾驶证");
                    });
                }
                else
                {
                    optionButton.onClick.AddListener(() =>
                    {
                        GameObject.Destroy(customBg);
                        HistoryRecord.Instance().Append(L.GetString("我没有通过驾照考试"));
                        Dialog.Instance().ShowResultDialog(L.GetString("回答错误"), L.GetString("你没有通过驾照考试"), Display.AddLast);
                    });
                }

                UserInfo.Instance.isFirstDriverLicences = true;
            }

            // Each child is moved to an index from Utility.Random.GetRandom(childCount). Children
            // shift as they move, so GetChild(i) can return a child that was already moved. The
            // shuffle runs before the image is added, so only answer buttons are reordered.
            for (int i = 0; i < optionContainer.childCount; i++)
            {
                optionContainer.GetChild(i).SetSiblingIndex(Utility.Random.GetRandom(optionContainer.childCount));
            }

            if (question.Icon != null)
            {
                Image questionImage = Instantiate(GameCanvas.Instance().Image, optionContainer);
                questionImage.sprite = question.Icon;
                questionImage.rectTransform.sizeDelta = new Vector2(256f, 256f);
                // Index 0 places the picture above the shuffled answer buttons inside the option
                // container.
                questionImage.transform.SetSiblingIndex(0);
            }

            Dialog.Instance().AddLast(customBg, AnimType.Scale);
        }
    }
}
