/*
 * Holds every Company as a list of assets and gives the editor tooling over it. The tooling adds
 * and destroys company assets, checks job data for inverted ranges and malformed majors, renames
 * company assets after their names, and renumbers job IDs. At runtime it picks a random company
 * and resolves a job from its packed InstanceID.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using TFramework;
using UnityEngine;
using DG.Tweening;

namespace MyLife
{
    public class CompanyDatabase : SerializedScriptableObject
    {
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction", Expanded = true,
             ShowIndexLabels = true, ListElementLabelName = "NameCollection",
             OnTitleBarGUI = "OnTitleBarGUI", CustomRemoveElementFunction = "CustomRemoveElementFunction")]
        public List<Company> Companys;

        void OnEnable()
        {
            if (Companys==null)
            {
                Companys = new List<Company>();
            }
        }

        private void CustomAddFunction()
        {
            // The new Company is created through CustomAdd, with this database passed in, before
            // it joins the list.
            Companys.Add(CustomAdd.AddScriptableObject<Company>(this));
        }

        private void CustomRemoveElementFunction(Company removeCompany)
        {
            Companys.Remove(removeCompany);
            // The true flag lets DestroyImmediate delete the asset itself, not just the list
            // entry.
            DestroyImmediate(removeCompany, true);
        }

        /// <summary>
        /// 随机产生一家企业
        /// </summary>
        public Company RandomCompany()
        {
            return Companys[Utility.Random.GetRandom(Companys.Count)];
        }

        public void OnTitleBarGUI()
        {
            Singleton<ToolbarButton>.Instance.ShowToolbarButton(Check,Refesh);
        }

        /// <summary>
        /// Counts and logs each problem; the total is logged as an error even when it is zero.
        /// </summary>
        public void Check()
        {
            int errorCount = 0;
            foreach (Company company in Companys)
            {
                foreach (Job job in company.Jobs)
                {
                    if (job.Salary.x>job.Salary.y)
                    {
                        errorCount++;
                        Debug.LogError("薪资范围大小倒置"+company.NameCollection+job.Name);
                    }
                    if (job.PercentageIncreaseRange.x>job.PercentageIncreaseRange.y)
                    {
                        errorCount++;
                        Debug.LogError("涨幅范围大小倒置"+company.NameCollection+job.Name);
                    }
                    // An empty Major is allowed; otherwise it must contain the localized text of
                    // the major keyword.
                    if (!string.IsNullOrEmpty(job.Major) && !job.Major.Contains(Localization.L.GetString("专业")))
                    {
                        errorCount++;
                        Debug.LogError("专业需求错误"+company.NameCollection+job.Name);
                    }
                }
            }
            Debug.LogError("共有"+errorCount+"个错误");
        }

        public void Refesh()
        {
            foreach (Company company in Companys)
            {
                // Each Company asset takes its joined names as its object name, and all assets are
                // saved afterwards.
                company.name = company.NameCollection;
            }
            RuntimeAssetDatabase.SaveAssets();
        }

        public Job GetJob(int? instanceID)
        {
            if (instanceID.HasValue)
            {
                foreach (var company in Companys)
                {
                    // Returns the first job with the ID, searching companies in list order.
                    Job job = company.Jobs.Find(job1 => job1.InstanceID == instanceID && instanceID.HasValue);
                    if (job != null)
                    {
                        return job;
                    }
                }
            }
            return null;
        }

        [Button(ButtonSizes.Large)]
        public void ResetInstanceID()
        {
            for (int companyIndex = 0; companyIndex < Companys.Count; companyIndex++)
            {
                Company company = Companys[companyIndex];
                for (int jobIndex = 0; jobIndex < company.Jobs.Count; jobIndex++)
                {
                    Job job = company.Jobs[jobIndex];
                    // Uses the same packing as car IDs: company 1, job 3 gives 128 | 3 = 131. IDs
                    // stay distinct as long as a company has at most 128 jobs.
                    job.InstanceID = companyIndex << 7 | jobIndex;
                }
            }
        }
    }
}
