/*
 * Builds the job listing and handles applications to a listed job. Init reads every company from
 * the company database and, for each of a company's names, fills one row with a job picked from
 * that company plus one row per company job whose major the player has; salaries come from
 * Utility.RandomSequence keyed on running counters. Rows are reused by their numeric name, then
 * sorted so the highest salary sits on top. Clicking a row opens ShowDialog, whose apply button
 * checks the player against the job and, on success, swaps the player's income entry and
 * employment status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Utility.Text;
using Rect = UnityEngine.Rect;

namespace MyLife
{
    using L = Localization.L;

    public class JobPanel : Panel
    {
        private ScrollRect m_ScrollRect;
        private GameObject m_JobPrefab;
        /// <summary>
        /// Set once Start has run; OnEnable also fires before Start on the first activation, when
        /// the fields above are still unset, so this flag keeps Init from running then.
        /// </summary>
        private bool m_IsStart;
        /// <summary>
        /// Salary and row pairs of the latest rebuild; cleared at the start of each Init and only
        /// used to order the rows.
        /// </summary>
        private List<JobInstance> m_JobInstances;

        void Start()
        {
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            // The template is a direct child of the viewport, not of the content, so hiding the
            // content's rows and looking rows up by id never touch it.
            m_JobPrefab = m_ScrollRect.viewport.Find("Item").gameObject;
            m_JobInstances = new List<JobInstance>();
            Init();
            m_IsStart = true;
        }

        private void OnEnable()
        {
            // Each later re-show rebuilds the list, so the major-based rows follow the player's
            // current Major.
            if (m_IsStart) Init();
        }

        public void Init()
        {
            // Without the database nothing changes and the rows from the previous build stay as
            // they were.
            var companyDatabase = Singleton<Database>.Instance.GetDatabase<CompanyDatabase>();
            if (companyDatabase != null)
            {
                var companies = companyDatabase.Companys.ToArray();
                m_JobInstances.Clear();
                // Every row is hidden first; the sort loop below re-shows only the rows filled in
                // this pass.
                foreach (Transform row in m_ScrollRect.content)
                {
                    row.gameObject.SetActive(false);
                }
                int id = 0;
                for (int i = 0; i < companies.Length; i++)
                {
                    var company = companies[i];
                    // Companies with no jobs get no rows, which also keeps the random pick below
                    // off an empty list.
                    if (company.Jobs.Count == 0) continue;
                    // One row per company name, so a company with several names lists its picked
                    // job once per name.
                    for (int k = 0; k < company.CompanysName.Count; k++)
                    {
                        string compayName = company.CompanysName[k];
                        // Rows are named by a counter shared across all companies, so rows "0",
                        // "1", ... are reused in build order and only rows beyond the existing
                        // ones are cloned.
                        Transform jobTrans = m_ScrollRect.content.Find(id.ToString());
                        if (jobTrans == null)
                        {
                            jobTrans = Instantiate(m_JobPrefab, m_ScrollRect.content).transform;
                            jobTrans.name = id.ToString();
                        }

                        // The pick scales the sequence value by the job count and truncates, e.g.
                        // a value of 0.5 with 3 jobs gives (int)1.5 = 1.
                        Job job = company.Jobs[(int) (Utility.RandomSequence.GetValue(id) * company.Jobs.Count)];
                        // The salary scales the sequence value over Salary.x to Salary.y, e.g.
                        // 0.25 over 5000..8000 gives (int)750 + 5000 = 5750; the seed adds i and k
                        // to the counter.
                        int salary = (int) (Utility.RandomSequence.GetValue(id + i + k) * (job.Salary.y - job.Salary.x)) +
                                     job.Salary.x;
                        jobTrans.Find("Icon").GetComponent<Image>().sprite = job.Icon;
                        jobTrans.Find("Name").GetComponent<Text>().text = Format("{0}({1})", job.Name, compayName);
                        jobTrans.Find("Salary").GetComponent<Text>().text = FormatNumber("年薪：¥{0}", salary);
                        // Reused rows still hold the handler from the previous rebuild; without
                        // clearing, one click would open one dialog per rebuild.
                        jobTrans.GetComponent<Button>().onClick.RemoveAllListeners();
                        // job, compayName and salary are declared inside the loop body, so each
                        // row's lambda keeps its own values.
                        jobTrans.GetComponent<Button>().onClick.AddListener(() => { ShowDialog(job, compayName, salary); });
                        m_JobInstances.Add(new JobInstance(salary,jobTrans));
                        // The counter moves on after every filled row so the next row, here or in
                        // the loop below, gets a fresh name and seed.
                        id++;

                        // Each company job with a non-empty major that the player's Major contains
                        // gets its own extra row, even when it is the same job picked above.
                        for (int l = 0; l < company.Jobs.Count; l++)
                        {
                            var otherJob = company.Jobs[l];
                            if (string.IsNullOrEmpty(otherJob.Major)) continue;
                            if (!Singleton<UserInfo>.Instance.Me.Major.Contains(otherJob.Major)) continue;
                            Transform jobTrans2 = m_ScrollRect.content.Find(id.ToString());
                            if (jobTrans2 == null)
                            {
                                jobTrans2 = Instantiate(m_JobPrefab, m_ScrollRect.content).transform;
                                jobTrans2.name = id.ToString();
                            }

                            // Seeded with the already advanced counter plus i, k and l.
                            int salary2 = (int) (Utility.RandomSequence.GetValue(id + i + k + l) * (otherJob.Salary.y - otherJob.Salary.x)) +
                                          otherJob.Salary.x;
                            jobTrans2.Find("Icon").GetComponent<Image>().sprite = otherJob.Icon;
                            jobTrans2.Find("Name").GetComponent<Text>().text = Format("{0}({1})", otherJob.Name, compayName);
                            jobTrans2.Find("Salary").GetComponent<Text>().text =
                                FormatNumber("年薪：¥{0}", salary2);
                            jobTrans2.GetComponent<Button>().onClick.RemoveAllListeners();
                            jobTrans2.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                ShowDialog(otherJob, compayName, salary2);
                            });
                            m_JobInstances.Add(new JobInstance(salary2,jobTrans2));
                            id++;
                        }
                    }
                }

                // OrderByDescending is stable, so rows with equal salary keep their build order.
                var sortedInstance = m_JobInstances.OrderByDescending(job => job.Salary);
                int index = 0;
                foreach (var jobInstance in sortedInstance)
                {
                    // Moving each row to the next index from 0 puts the highest salary first;
                    // hidden leftover rows end up after all shown ones.
                    jobInstance.Transform.SetSiblingIndex(index);
                    index++;
                    // Only this rebuild's rows are shown; rows left over from an earlier, longer
                    // rebuild stay hidden.
                    jobInstance.Transform.gameObject.SetActive(true);
                }
                
            }
        }

        /// <summary>
        /// Shows a new dialog copy with the job's salary, company and major requirement and a
        /// single apply button; the copy is queued with the Dialog singleton using a scale
        /// animation and destroyed by the button handler on either outcome.
        /// </summary>
        public void ShowDialog(Job job, string company, int salary)
        {
            var customBg = Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            var dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
            dialog.Find("Title").GetComponent<Text>().text = job.Name;
            var dialogContent = dialog.Find("Content");
            var salaryText = Instantiate(GameCanvas.Instance().Text, dialogContent);
            salaryText.text = FormatNumber(L.GetString("薪水：¥{0}"), salary);
            var companyText = Instantiate(GameCanvas.Instance().Text, dialogContent);
            companyText.text = Format(L.GetString("公司：{0}"), company);
            var majorText = Instantiate(GameCanvas.Instance().Text, dialogContent);
            // A job with an empty Major shows the localized placeholder text instead.
            majorText.text = Format(
                L.GetString("专业需求：{0}"),
                string.IsNullOrEmpty(job.Major) ? L.GetString("无") : job.Major);
            var optionContainer = dialog.Find("OptionContainer");
            Button requestBtn = Instantiate(GameCanvas.Instance().Option, optionContainer);
            requestBtn.transform.Find("Text").GetComponent<Text>().text = L.GetString("申请职位");
            requestBtn.onClick.AddListener(() =>
            {
                Condition condition = new Condition(Singleton<UserInfo>.Instance.Me);
                // Three checks in turn: the job's Conditions, the major (met when the player's
                // Major contains it or the job has none), and JobTime of at least
                // ExperienceRequirement; failing any one falls through to the rejection path
                // below.
                if (condition.CheckConditions(job.Conditions))
                {
                    if (Singleton<UserInfo>.Instance.Me.Major.Contains(job.Major) ||
                        string.IsNullOrEmpty(job.Major))
                    {
                        if (Singleton<UserInfo>.Instance.Me.JobTime >= job.ExperienceRequirement)
                        {
                            // Leaving a current job drops its income entry, keyed by company plus
                            // job name exactly as AppendIncome builds it below, and restarts
                            // JobTime; a different key format would leave the old income in place.
                            if (Singleton<UserInfo>.Instance.Me.Job != null)
                            {
                                Singleton<UserInfo>.Instance.RemoveIncome(
                                    Format("{0}{1}",
                                        Singleton<UserInfo>.Instance.Me.Company,
                                        Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()
                                            ?.GetJob(Singleton<UserInfo>.Instance.Me.Job).Name));
                                Singleton<UserInfo>.Instance.Me.JobTime = 0;
                            }

                            MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("恭喜入职"),
                                Format("我成功拿到了{0}{1}一职", company, job.Name), Display.AddLast);
                            MonoSingleton<HistoryRecord>.Instance().Append(Format(
                                L.GetString("我成功申请了{0}的{1}"), company, job.Name));
                            Singleton<UserInfo>.Instance.Me.Job = job.InstanceID;
                            Singleton<UserInfo>.Instance.Me.Company = company;
                            // Money is overwritten with the new salary, not added to.
                            Singleton<UserInfo>.Instance.Me.Money = salary;
                            Singleton<UserInfo>.Instance.LastJobMoney = salary;
                            Singleton<UserInfo>.Instance.AppendIncome
                                (Format("{0}{1}", company,
                                    job.Name),
                                    salary);
                            MonoSingleton<Status>.Instance().SwitchLifeStatues(LifeStatus.Employed);
                            // Closes both this panel and the Occupation panel before destroying
                            // the dialog copy.
                            HidePanel();
                            MonoSingleton<Status>.Instance().Occupation.HidePanel();
                            Destroy(customBg);
                            // Returning here skips the rejection path below.
                            return;
                        }
                    }
                }

                // Reached whenever any of the three checks above fails.
                MonoSingleton<HistoryRecord>.Instance().Append(Format(
                    L.GetString("我申请{0}的{1}失败了"),
                    company, job.Name));
                Destroy(customBg);
                MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("可惜"),
                    Format("我的职位申请没有被{0}通过", company), Display.AddLast);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
    }
}
