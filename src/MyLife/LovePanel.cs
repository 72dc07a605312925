/*
 * Runs the romance and casual-encounter dialogs. Date and HookUp each create a new Person whose
 * gender follows the player's Sexuality, then pass it to ShowDateDialog or ShowHookUpDialog. Both
 * dialog methods also take an optional header and body, so other callers can reuse them with
 * custom text. An accepted date links the player and the person through their Lover fields. A
 * hook-up goes through a confirmation dialog to ShowHookUpResult, which may raise happiness and
 * always updates morality. Outcomes are logged to HistoryRecord and shown through Dialog.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace MyLife
{
    public class LovePanel : Panel
    {
        /// <summary>
        /// Picks a partner gender from the player's Sexuality, then opens the date dialog with
        /// default text as an active courtship.
        /// </summary>
        public void Date()
        {
            Person person;
            if (UserInfo.Instance.Me.Sexuality == Sexuality.Heterosexual)
            {
                // 如果为异性恋，则异性
                person = UserInfo.Instance.Me.Gender == Gender.Male
                    ? new Person(Gender.Female)
                    : new Person(Gender.Male);
            }
            else if (UserInfo.Instance.Me.Sexuality == Sexuality.Homosexual)
            {
                // 如果为同性恋，则同性
                person = new Person(UserInfo.Instance.Me.Gender);
            }
            else
            {
                // 如果是双性恋 则随机性取向
                var genders = Enum.GetValues(typeof(Gender));
                // Enum.GetValues supplies every declared Gender, so any value can come out,
                // including the player's own.
                person = new Person((Gender)genders.GetValue(Utility.Random.GetRandom(genders.Length)));
            }

            ShowDateDialog(person, null, null, PayCourtTo.Positive);
        }

        /// <summary>
        /// Non-empty header and body replace the default title and description. court sets the
        /// accept button's label and decides whether acceptance is a coin flip (Positive) or
        /// certain (Passive).
        /// </summary>
        public void ShowDateDialog(Person person, string header, string body, PayCourtTo court)
        {
            GameObject customDialog = Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = customDialog.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("爱情");
            dialog.Find("Title").GetComponent<Text>().text = string.IsNullOrEmpty(header) ? L.GetString("约会") : header;
            Transform content = dialog.Find("Content");
            Image image = Instantiate(GameCanvas.Instance().Image, content);
            image.sprite = person.Avatar.Sprite;

            Text descText = Instantiate(GameCanvas.Instance().Text, content);
            descText.text = string.IsNullOrEmpty(body)
                ? Utility.Text.Format("你出去玩的时候认识了{0}，你要？", person.Name)
                : body;
            Text ageText = Instantiate(GameCanvas.Instance().Text, content);
            ageText.text = Utility.Text.Format(L.GetString("年龄：{0}岁"), person.Age);
            Text occupationText = Instantiate(GameCanvas.Instance().Text, content);
            occupationText.text = Utility.Text.Format(L.GetString("职业：{0}"),
                person.Occupation);

            Transform optionContainer = dialog.Find("OptionContainer");
            GameObject sliderIq = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            // Iq and Looks are divided by 100, but EconomicLevel is used directly as the fill
            // amount.
            sliderIq.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Iq / 100f;
            sliderIq.transform.Find("Text").GetComponent<Text>().text = L.GetString("智商");
            GameObject sliderLooks = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            sliderLooks.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Looks / 100f;
            sliderLooks.transform.Find("Text").GetComponent<Text>().text = L.GetString("魅力");
            GameObject sliderEconomicLevel = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            sliderEconomicLevel.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.EconomicLevel;
            sliderEconomicLevel.transform.Find("Text").GetComponent<Text>().text =
                L.GetString("经济水平");
            Button opt = Instantiate(GameCanvas.Instance().Option, optionContainer);
            opt.transform.Find("Text").GetComponent<Text>().text =
                court == PayCourtTo.Positive ? L.GetString("表白") : "接受";

            // Pressing turns the second-person text into a first-person history entry. The default
            // sentence is rebuilt with 我, and a custom body has every 你 replaced by 我.
            opt.onClick.AddListener(()=>
            {
                HistoryRecord historyRecord = HistoryRecord.Instance();
                string desc = string.IsNullOrEmpty(body)
                    ? Utility.Text.Format("我出去玩的时候认识了{0}", person.Name)
                    : body.Replace("你", "我");
                descText.text = desc;
                historyRecord.Append(desc);

                // An existing lover blocks the outcome whatever court is, so even a Passive offer
                // is refused.
                if (UserInfo.Instance.Me.Lover != null)
                {
                    Dialog.Instance().ShowResultDialog(L.GetString("这不好"), L.GetString("你已经有爱人了，不能这样做"),
                        Display.AddLast);
                    HistoryRecord.Instance()
                        .Append(L.GetString("我已经有爱人了，我不能这样做"));
                }
                else if ((court == PayCourtTo.Positive && MersenneTwister.MT19937.Real2() > .5f) ||
                         court == PayCourtTo.Passive)
                {
                    // This branch is reached when the player is single and either court is Passive
                    // or Real2 exceeds 0.5 on a Positive court, about half the time.
                    UserInfo.Instance.Lovers++;
                    Dialog.Instance().ShowResultDialog(L.GetString("终于见到你了，我的爱人"),
                        Utility.Text.Format("你现在开始和{0}谈恋爱了", person.Name),
                        Display.AddLast);
                    // Both sides store the other's InstanceID, making the link two-way. The
                    // relationship starts at 20, and RelationshipPanel.Init runs again after the
                    // link is made.
                    UserInfo.Instance.Me.Lover = person.InstanceID;
                    person.Lover = UserInfo.Instance.Me.InstanceID;
                    person.Appellation = person.Gender == Gender.Female ? "女朋友" : "男朋友";
                    person.Relationship = 20;
                    GameCanvas.Instance().RelationshipPanel.Init();
                    UserInfo.Instance.Sweeters++;
                    HistoryRecord.Instance()
                        .Append(Utility.Text.Format(L.GetString("我现在开始和{0}谈恋爱了"), person.Name));
                }
                else
                {
                    Dialog.Instance().ShowResultDialog(L.GetString("尴尬"),
                        Utility.Text.Format("{0}对你说:\"你是个好人\"", person.Name),
                        Display.AddLast);
                    HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("{0}婉拒了我的表白"), person.Name));
                }

                // The dialog closes after any of the three outcomes; the result dialog queued
                // above remains.
                GameObject.Destroy(customDialog);
            });

            Button opt2 = Instantiate(GameCanvas.Instance().Option, optionContainer);
            opt2.transform.Find("Text").GetComponent<Text>().text = L.GetString("不，不适合我");
            opt2.onClick.AddListener(()=> 
                {
                    GameObject.Destroy(customDialog);
                });

            Dialog.Instance().AddLast(customDialog, AnimType.Scale);
        }

        public void HookUp()
        {
            bool success = false;
            // Success is certain when CheckFirstDoSomething returns true for HookUp. Otherwise
            // Real2 * 100 is compared with the player's Looks: Looks 30 succeeds about 30% of the
            // time, and Looks 0 never does.
            if (UserInfo.Instance.YearData.CheckFirstDoSomething("HookUp"))
            {
                success = true;
            }
            else
            {
                if (MersenneTwister.MT19937.Real2() * 100 < UserInfo.Instance.Me.Looks)
                {
                    success = true;
                }
            }

            Person person;
            if (success)
            {
                if (UserInfo.Instance.Me.Sexuality == Sexuality.Heterosexual)
                {
                    // 如果为异性恋，则异性
                    person = UserInfo.Instance.Me.Gender == Gender.Male
                        ? new Person(Gender.Female)
                        : new Person(Gender.Male);
                }
                else if (UserInfo.Instance.Me.Sexuality == Sexuality.Homosexual)
                {
                    // 如果为同性恋，则同性
                    person = new Person(UserInfo.Instance.Me.Gender);
                }
                else
                {
                    // 如果是双性恋 则随机性取向
                    var genders = Enum.GetValues(typeof(Gender));
                    // Same partner-gender rule as Date.
                    person = new Person((Gender)genders.GetValue(Utility.Random.GetRandom(genders.Length)));
                }

                // Null header and body select the default texts.
                ShowHookUpDialog(person, null, null);
            }
            else
            {
                Dialog.Instance()
                    .ShowResultDialog(L.GetString("悲剧"), L.GetString("没有人愿意跟你约啪"), Display.AddLast);
            }
        }

        public void ShowHookUpDialog(Person hookUpPerson, string header, string body)
        {
            GameObject customDialog = Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            // dialogObj wraps this dialog and is passed to ShowConfirmDialog together with the
            // confirm callback.
            DialogObj dialogObj = new DialogObj(customDialog, AnimType.Scale);
            Transform dialog = customDialog.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("爱情");
            dialog.Find("Title").GetComponent<Text>().text = string.IsNullOrEmpty(header) ? L.GetString("约啪") : header;

            Transform content = dialog.Find("Content");
            Image image = Instantiate(GameCanvas.Instance().Image, content);
            image.sprite = hookUpPerson.Avatar.Sprite;
            Text descText = Instantiate(GameCanvas.Instance().Text, content);
            descText.text = string.IsNullOrEmpty(body)
                ? Utility.Text.Format(L.GetString("你有机会和{0}约啪，你要约吗?"),
                    hookUpPerson.Name)
                : body;

            Transform optionContainer = dialog.Find("OptionContainer");
            GameObject sliderLooks = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            sliderLooks.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = hookUpPerson.Looks / 100f;
            sliderLooks.transform.Find("Text").GetComponent<Text>().text = L.GetString("魅力");

            Button opt = Instantiate(GameCanvas.Instance().Option, optionContainer);
            opt.transform.Find("Text").GetComponent<Text>().text = L.GetString("约！");

            opt.onClick.AddListener(()=> 
            {
                string message = string.IsNullOrEmpty(body)
                    ? Utility.Text.Format(L.GetString("我有机会和{0}约啪"), hookUpPerson.Name)
                    : body;
                // The entry is logged before confirmation, so it stays in history even if the
                // player backs out in the confirm dialog.
                HistoryRecord.Instance().Append(message);

                // Only confirming has an action, and the cancel callback is null. ShowHookUpResult
                // therefore runs only after the player confirms.
                Dialog.Instance().ShowConfirmDialog(L.GetString("你确定吗？"), "约啪存在一定风险，是否确定", () => { ShowHookUpResult(hookUpPerson); },
                        null, "确定", "我再想想",
                        dialogObj);

                // The offer dialog is destroyed right after the confirm dialog is requested.
                GameObject.Destroy(customDialog);
            });

            Button opt2 = Instantiate(GameCanvas.Instance().Option, optionContainer);
            opt2.transform.Find("Text").GetComponent<Text>().text = L.GetString("不不不，我不是那种人");
            opt2.onClick.AddListener(() =>
            {
                string message = string.IsNullOrEmpty(body)
                    ? Utility.Text.Format(L.GetString("我有机会和{0}约啪"), hookUpPerson.Name)
                    : body;
                // Declining logs the same opening line followed by a second line, leaving two
                // history entries.
                HistoryRecord.Instance().Append(message);
                HistoryRecord.Instance().Append(L.GetString("想想还是算了"));
                GameObject.Destroy(customDialog);
            });

            Dialog.Instance().AddLast(customDialog, AnimType.Scale);
        }

        /// <summary>
        /// Shows the encounter result in a CustomDialogTapDestroy dialog, counts it in HookTimes,
        /// and applies the happiness and morality changes.
        /// </summary>
        public void ShowHookUpResult(Person hookUpPerson)
        {
            GameObject customDialog = Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);
            UserInfo.Instance.HookTimes++;
            Transform dialog = customDialog.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("爱情");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("哦耶");
            Transform content = dialog.Find("Content");
            Text descText = Instantiate(GameCanvas.Instance().Text, content);
            descText.text = Utility.Text.Format(L.GetString("你和{0}缠绵了一夜"), hookUpPerson.Name);
            HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我和{0}缠绵了一夜"), hookUpPerson.Name));

            // Regret is GetRandom(50, 100) minus the partner's Looks, clamped at 0 and scaled to a
            // fill fraction. A roll of 90 with Looks 40 gives 0.5; with Looks 95 the difference is
            // negative, so regret is 0.
            float regret =
                Math.Max(Utility.Random.GetRandom(50, 100) - hookUpPerson.Looks,
                    0) / 100f;
            GameObject sliderRegret = Instantiate(GameCanvas.Instance().EasySlider, dialog);
            sliderRegret.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = regret;
            sliderRegret.transform.Find("Text").GetComponent<Text>().text = L.GetString("后悔");
            // Places the slider just before the dialog's last child instead of at the end.
            sliderRegret.transform.SetSiblingIndex(dialog.childCount - 2);

            Dialog.Instance().AddLast(customDialog, AnimType.Scale);


            // This block applies only when IsFirstDoSomething reports true for HookUp; the
            // morality change below applies every time.
            if (UserInfo.Instance.YearData.IsFirstDoSomething("HookUp"))
            {
                // The happiness gain shrinks as regret grows: regret 0.5 gives 10, and regret 0
                // gives the maximum of 20.
                UserInfo.Instance.UpdateHappiness((int)((1f - regret) * 20f));
                if (MersenneTwister.MT19937.Real2() < .5f)
                {
                    EventTimeline.Instance().RandomForEvent("HookUp");
                }
            }

            UserInfo.Instance.UpdateMoral(Utility.Random.GetRandom(5));
        }
    }
}
