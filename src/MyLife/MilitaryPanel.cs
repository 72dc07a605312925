/*
 * Lists every military from the military database and handles enlisting. Init clones the template
 * row once per entry and wires each to ShowDialog, which shows the entry salary of the first rank
 * with apply and cancel buttons. Applying checks only the military's condition methods; on success
 * the player's current military and job income entries are removed, the player joins at the first
 * rank with that salary, and the life status switches to military service.
 */
using UnityEngine;
using UnityEngine.UI;
using static Utility.Text;

namespace MyLife
{
    using L = Localization.L;

    public class MilitaryPanel : Panel
    {
        private ScrollRect m_ScrollRect;
        private GameObject m_MilitaryPrefab;

        private void Start()
        {
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            m_MilitaryPrefab = m_ScrollRect.viewport.Find("Item").gameObject;
            // Init runs only from here and clears nothing, so a second call would append a second
            // set of rows.
            Init();
        }

        public void Init()
        {
            var militaryDatabase = Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>();
            if (militaryDatabase != null)
            {
                foreach (var scriptableObjectMilitary in militaryDatabase.Militarys)
                {
                    // One clone per database entry under the content; the template itself sits
                    // under the viewport.
                    var militaryObj = Instantiate(m_MilitaryPrefab, m_ScrollRect.content);
                    militaryObj.transform.Find("Icon").GetComponent<Image>().sprite =
                        scriptableObjectMilitary.Icon;
                    militaryObj.transform.Find("Text").GetComponent<Text>().text =
                        scriptableObjectMilitary.Name;
                    militaryObj.SetActive(true);
                    // The lambda captures the foreach variable, which C# scopes per iteration, so
                    // each button opens its own military.
                    militaryObj.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ShowDialog(scriptableObjectMilitary);
                    });
                }
            }
        }

        public void ShowDialog(Military military)
        {
            var customBg = Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
            dialog.Find("Title").GetComponent<Text>().text = military.Name;
            var dialogContent = dialog.Find("Content");
            // Rank 0 is the entry rank: its salary and name are shown and used on enlistment, so
            // every military needs at least one rank.
            int salary = military.MilitaryRanks[0].Salary;
            string militaryRank = military.MilitaryRanks[0].Name;
            var salaryText = Instantiate(GameCanvas.Instance().Text, dialogContent);
            salaryText.text = L.GetString("<b>入伍薪水:¥</b>") + salary;
            var optionContainer = dialog.Find("OptionContainer");
            Button requestBtn = Instantiate(GameCanvas.Instance().Option, optionContainer);
            requestBtn.transform.Find("Text").GetComponent<Text>().text = L.GetString("申请");
            Button cancelBtn = Instantiate(GameCanvas.Instance().Option, optionContainer);
            cancelBtn.transform.Find("Text").GetComponent<Text>().text = L.GetString("算了吧");
            requestBtn.onClick.AddListener(() =>
            {
                Condition condition = new Condition(Singleton<UserInfo>.Instance.Me);
                // Only the condition methods are checked; no major or experience requirement
                // applies here.
                if (condition.CheckConditions(military.ConditionMethods))
                {
                    // An existing rank means the player already serves: that income entry, keyed
                    // by military name plus rank name as AppendIncome builds it below, is removed
                    // and JobTime restarts.
                    if (Singleton<UserInfo>.Instance.Me.MilitaryRank != null)
                    {
                        Singleton<UserInfo>.Instance.RemoveIncome(
                            Format("{0}{1}",
                                Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).Name,
                                Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).GetMilitaryRank(Singleton<UserInfo>.Instance.Me.MilitaryRank).Name));
                        Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    }

                    // A civilian job is given up too: its income entry goes and Job is cleared, so
                    // the player holds no job while serving.
                    if (Singleton<UserInfo>.Instance.Me.Job != null)
                    {
                        Singleton<UserInfo>.Instance.RemoveIncome
                        (Format("{0}{1}", Singleton<UserInfo>.Instance.Me.Company,
                            Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(Singleton<UserInfo>.Instance.Me.Job).Name));
                        Singleton<UserInfo>.Instance.Me.JobTime = 0;
                        Singleton<UserInfo>.Instance.Me.Job = null;
                    }

                    MonoSingleton<HistoryRecord>.Instance().Append(Format(
                        L.GetString("我成功加入了{0} {1}"),
                        military.Name, military.MilitaryRanks[0].Name));
                    Singleton<UserInfo>.Instance.Me.Military = military.InstanceID;
                    Singleton<UserInfo>.Instance.Me.MilitaryRank = military.MilitaryRanks[0].InstanceID;
                    // Money is overwritten with the entry salary, not added to.
                    Singleton<UserInfo>.Instance.Me.Money = salary;
                    Singleton<UserInfo>.Instance.LastJobMoney = salary;
                    Singleton<UserInfo>.Instance.AppendIncome(
                        Format("{0}{1}", military.Name,
                            militaryRank), salary);
                    MonoSingleton<Status>.Instance().SwitchLifeStatues(LifeStatus.MilitaryService);
                    // Hides every panel, not just this one, before closing the dialog copy.
                    HideAllPanel();
                    Destroy(customBg);
                    MonoSingleton<Dialog>.Instance().ShowResultDialog("军队",
                        Format(L.GetString("你成功加入了{0} {1}"), military.Name,
                            military.MilitaryRanks[0].Name),
                        Display.AddLast);
                }
                else
                {
                    // Rejection path: the refusal is logged, the dialog copy is closed and a
                    // result dialog explains it.
                    MonoSingleton<HistoryRecord>.Instance().Append(Format(
                        L.GetString("我的{0}申请被拒绝"),
                        military.Name));
                    Destroy(customBg);
                    MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("可惜"),
                        Format("我的{0}申请被拒绝", military.Name),
                        Display.AddLast);
                }
            });
            // Cancel only closes the dialog copy; nothing about the player changes.
            cancelBtn.onClick.AddListener(() => { Destroy(customBg); });
            // The dialog copy is queued with the Dialog singleton using a scale animation.
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
    }
}
