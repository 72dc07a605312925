/*
 * Lists universities in a shuffled scroll list and runs the enrollment flow for the one the player
 * taps. Init fills reusable rows from the university database. Each row's click is allowed only
 * when UserInfo's exam Score reaches that row's RequiredScore. ShowDialog builds a dialog with a
 * major dropdown and payment options. Each option that succeeds records history, hides the panels,
 * destroys the dialog, stores the chosen major and calls StartEducations, which makes the player a
 * student and clears their job and military fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class EducationPanel : Panel
    {
        private ScrollRect m_ScrollRect;
        private GameObject m_UniversityPrefab;
        /// <summary>
        /// Set at the end of Start. Unity calls OnEnable before Start on the first activation, so
        /// this flag keeps OnEnable from calling Init before the scroll view and row template are
        /// cached.
        /// </summary>
        private bool m_IsStart;

        void Start()
        {
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            // The template is a direct child of the viewport, not of content, so the index-named
            // lookups in Init only ever find cloned rows.
            m_UniversityPrefab = m_ScrollRect.viewport.Find("Item").gameObject;
            Init();
            m_IsStart = true;
        }

        void OnEnable()
        {
            if (m_IsStart)
                Init();
        }

        /// <summary>
        /// Rows are named by their index and reused across calls. A row is cloned only when content
        /// has no child with that name, so reopening the panel rewrites the existing rows in a new
        /// shuffled order.
        /// </summary>
        public void Init()
        {
            UniversityDatabase database = Database.Instance.GetDatabase<UniversityDatabase>();
            if (database != null)
            {
                University[] data = database.Universities.ToArray();
                // Shuffles the copy made by ToArray, so each Init shows the universities in a
                // fresh order.
                Utility.Random.RandomArray(data, data.Length);
                for (int i = 0; i < data.Length; i++)
                {
                    // Declared inside the loop so each click handler captures its own university
                    // rather than the last one.
                    University university = data[i];
                    Transform item = m_ScrollRect.content.Find(i.ToString());
                    if (item == null)
                    {
                        item = Instantiate(m_UniversityPrefab, m_ScrollRect.content).transform;
                        item.name = i.ToString();

                    }
                    item.Find("Icon").GetComponent<Image>().sprite = university.Icon;
                    item.Find("Name").GetComponent<Text>().text = university.Name;
                    item.Find("RequiredScore").GetComponent<Text>().text = Utility.Text.Format(Localization.L.GetString("分数线：{0}分"), university.RequiredScore);
                    // Rows are reused, so without this clear every Init would stack another
                    // handler and one tap would run several.
                    item.GetComponent<Button>().onClick.RemoveAllListeners();
                    item.GetComponent<Button>().onClick.AddListener(() =>
                     {
                         // Score is the exam total set by Exam. For example, 80 against a
                         // RequiredScore of 80 passes, while 60 shows the rejection dialog.
                         if (UserInfo.Instance.Score >= university.RequiredScore)
                         {
                             ShowDialog(university);
                         }
                         else
                         {
                             MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("很遗憾"), Localization.L.GetString("你的高考分数不满足填报大学的录取要求"), Display.AddLast);
                         }
                     });
                    item.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Builds the dialog for one university: a dropdown filled from Majors, then option buttons
        /// for asking the parents, a scholarship and a loan. The chosen major is read from the
        /// dropdown caption when an option is clicked, so the player can change it until then.
        /// </summary>
        public void ShowDialog(University university)
        {
            var customDialog = Instantiate(
                 MonoSingleton<GameCanvas>.Instance().CustomDialog,
                 MonoSingleton<GameCanvas>.Instance().DialogContainer);
            var dialog = customDialog.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("大学");
            dialog.Find("Title").GetComponent<Text>().text = university.Name;
            Transform content = dialog.Find("Content");
            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Localization.L.GetString("选择您想学的专业");
            Transform optionContainer = dialog.Find("OptionContainer");
            var dropDown = Instantiate(MonoSingleton<GameCanvas>.Instance().Dropdown, optionContainer);
            dropDown.AddOptions(university.Majors);
            if (UserInfo.Instance.Me.Father != null || UserInfo.Instance.Me.Mother != null)
            {
                Person father = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Father);
                Person mother = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Mother);
                // The parent option is offered only when at least one of the two parents is alive.
                if (!father.IsDead || !mother.IsDead)
                {
                    var askForParent = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    askForParent.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("希望父母出钱");
                    askForParent.onClick.AddListener(() =>
                    {
                        // On this first roll the parents pay outright. Otherwise their average
                        // relationship decides.
                        if (Utility.RandomSequence.GetValue(25) < 0.7)
                        {
                            MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我选择了{0}{1}父母将帮你支付大学学费"), university.Name, dropDown.captionText.text));
                            HideAllPanel();
                            Destroy(customDialog);
                            UserInfo.Instance.Majorname = dropDown.captionText.text;
                            StartEducations(university);
                        }
                        else
                        {
                            // Averages Relationship over the living parents only, using integer
                            // division. Count is at least 1, because this handler exists only when
                            // a parent is alive. For example, father 90 and mother 60 give 150 / 2
                            // = 75, which is refused, while a lone father at 90 pays.
                            int relationship = 0;
                            int count = 0;
                            if (!father.IsDead)
                            {
                                count++;
                                relationship += father.Relationship;
                            }
                            if (!mother.IsDead)
                            {
                                count++;
                                relationship += mother.Relationship;
                            }

                            relationship /= count;
                            // The test is strictly greater than, so an average of exactly 80 is
                            // refused.
                            if (relationship > 80)
                            {
                                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我选择了{0}{1}"), university.Name, dropDown.captionText.text));
                                HideAllPanel();
                                Destroy(customDialog);
                                UserInfo.Instance.Majorname = dropDown.captionText.text;
                                StartEducations(university);
                            }
                            else
                            {
                                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我的父母拒绝帮我支付上学的费用"));
                                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("好吧"), Localization.L.GetString("你的父母拒绝帮你支付上学的费用"), Display.Immediately);
                                // Removing the button means the parents can be asked only once per
                                // dialog. The other options stay available.
                                Destroy(askForParent.gameObject);
                            }
                        }
                    });
                }
            }

            var applyforAScholarship = Instantiate(
                MonoSingleton<GameCanvas>.Instance().Option,
                optionContainer);
            applyforAScholarship.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("申请奖学金");
            applyforAScholarship.onClick.AddListener(() =>
            {
                Condition scholarshipCondition = new Condition(UserInfo.Instance.Me);
                var func = new Function<bool>(typeof(Condition), university.ScholarshipCondition, university.ScholarshipConditionPara, null);
                // A university with no configured ScholarshipCondition grants the scholarship
                // automatically. Otherwise the check is built from the condition name and
                // ScholarshipConditionPara, then run on a Condition wrapping the player.
                if (func.IsNull() || func.Invoke(scholarshipCondition))
                {
                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我选择了{0}{1}并且申请奖学金成功"), university.Name, dropDown.captionText.text));
                    HideAllPanel();
                    Destroy(customDialog);
                    UserInfo.Instance.Majorname = dropDown.captionText.text;
                    StartEducations(university);
                }
                else
                {
                    MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我的奖学金申请没有被通过"));
                    MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("好吧"), Localization.L.GetString("你的奖学金申请没有被通过！"), Display.Immediately);
                    // A failed application removes only this button, so the player can still try
                    // the parents or the loan.
                    Destroy(applyforAScholarship.gameObject);
                }
            });

            var applyforALoan = Instantiate(
               MonoSingleton<GameCanvas>.Instance().Option,
               optionContainer);
            applyforALoan.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("申请助学贷款");
            applyforALoan.onClick.AddListener(() =>
            {
                // No check precedes the loan in this handler. It covers the whole course as
                // AnnualTuition × Years, for example 5000 × 4 = 20000, and is labelled with the
                // university and major.
                UserInfo.Instance.Me.BankAccount.UnconditionalLoan(Utility.Text.Format(Localization.L.GetString("{0}{1}助学贷款"), university.Name, dropDown.captionText.text), university.AnnualTuition * university.Years, UserInfo.Instance.Me);
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我选择了{0}{1}并且申请了助学贷款"), university.Name, dropDown.captionText.text);
                HideAllPanel();
                Destroy(customDialog);
                UserInfo.Instance.Majorname = dropDown.captionText.text;
                StartEducations(university);
            });

            // Queued only after every button is wired, so the dialog is complete when shown.
            MonoSingleton<Dialog>.Instance().AddLast(customDialog, AnimType.Scale);
        }

        public void StartEducations(University university)
        {
            MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("恭喜"), Utility.Text.Format(Localization.L.GetString("你已经被{0}录取，收拾好行李准备出发吧！"), university.Name), Display.AddLast);
            UserInfo.Instance.Me.University = university.InstanceID;
            MonoSingleton<Status>.Instance().SwitchLifeStatues(LifeStatus.Student);
            UserInfo.Instance.UniversityName = university.Name;
            UserInfo.Instance.years = university.Years;
            UserInfo.Instance.AlreadyUniversityyear = 0;
            UserInfo.Instance.isStartUniversity = true;
            UserInfo.Instance.isGraduate = false;
            // This must run before the job fields are cleared below, because the income entry is
            // named by the current Company followed by the job's Name. The ?. operators avoid
            // throwing when the company database or the job lookup is null.
            UserInfo.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", UserInfo.Instance.Me.Company, Database.Instance.GetDatabase<CompanyDatabase>()?.GetJob(UserInfo.Instance.Me.Job)?.Name));
            UserInfo.Instance.Me.Job = null;
            UserInfo.Instance.Me.MilitaryRank = null;
            UserInfo.Instance.Me.Company = null;
            UserInfo.Instance.Me.Military = null;
            UserInfo.Instance.Me.JobTime = 0;
        }
    }
}
