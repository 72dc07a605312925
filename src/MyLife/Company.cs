/*
 * Describes employers. A Company asset groups alternative company names and a ladder of Jobs, and
 * can pick one of either at random. Editing the job list triggers CalcSalary, which derives each
 * job's salary range from the previous job's range. JobPara and JobParaList let other assets pick
 * a company name and one of its jobs from dropdowns built from the CompanyDatabase asset, and the
 * job is stored by its InstanceID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class Company : SerializedScriptableObject
    {
        public List<string> CompanysName;

        public Company()
        {
            CompanysName = new List<string>();
            Jobs = new List<Job>();
        }

        public string NameCollection
        {
            get
            {
                // Each name is followed by the separator, so the result ends with one; an empty
                // list gives an empty string.
                string names = string.Empty;
                foreach (string companyName in CompanysName)
                {
                    names += companyName + "、";
                }
                return names;
            }
        }

        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction", Expanded = true, 
             ShowIndexLabels = true, ListElementLabelName = "Name")][OnValueChanged("CalcSalary",true)]
        public List<Job> Jobs;

        private void CustomAddFunction()
        {
            Jobs.Add(new Job());
        }

        /// <summary>
        /// Treats Jobs as a ladder: the first job keeps its entered salary, and each later job's
        /// range is the previous job's range raised by its own percentages.
        /// </summary>
        private void CalcSalary()
        {
            for (int i = 0; i < Jobs.Count; i++)
            {
                if (i == 0)
                {
                    continue;
                }

                // Example: a previous salary of (1000, 2000) with PercentageIncreaseRange (10, 20)
                // gives (1100, 2400), and the int cast truncates any fraction. Because the loop
                // runs in order, a change to an early job flows down to every later one.
                Jobs[i].Salary = new Vector2Int((int) (Jobs[i - 1].Salary.x * (Jobs[i].PercentageIncreaseRange.x / 100f + 1)),
                    (int) (Jobs[i - 1].Salary.y * (Jobs[i].PercentageIncreaseRange.y / 100f + 1)));
            }
        }

        /// <summary>
        /// 随机产生一家企业
        /// </summary>
        public string RandomCompany()
        {
            // Scales the random fraction by the count and truncates it to an index; an empty list
            // has no valid index.
            return CompanysName[(int) (MersenneTwister.MT19937.Real2() * CompanysName.Count)];
        }

        /// <summary>
        /// 随机产生一个职位
        /// </summary>
        public Job RandomJob()
        {
            return Jobs[(int) (MersenneTwister.MT19937.Real2() * Jobs.Count)];
        }
    }

    public class Job
    {
        [HideLabel][PreviewField(80, ObjectFieldAlignment.Left)][HorizontalGroup("Split", 80)]
        public Sprite Icon;

        [ReadOnly]
        [VerticalGroup("Split/Meta")]
        public int InstanceID;

        [VerticalGroup("Split/Meta")]
        public string Name;

        [VerticalGroup("Split/Meta")]
        public Vector2Int Salary;

        [VerticalGroup("Split/Meta")][ValueDropdown("GetListOfMajor", DropdownWidth = 150)]
        public string Major;

        public List<ConditionMethod> Conditions;
        public List<ConditionMethod> DismissConditions;

        /// <summary>
        /// 加薪百分比
        /// </summary>
        public Vector2Int PercentageIncreaseRange;

        /// <summary>
        /// 要求工作经验
        /// </summary>
        public int ExperienceRequirement;

        /// <summary>
        /// 申请加薪成功率
        /// </summary>
        public int AskForRaiseSuccessRate;

        public Job()
        {
        }

        private IEnumerable<string> GetListOfMajor()
        {
            MajorDatabase majorDatabase = Resources.Load("Database/MajorDatabase") as MajorDatabase;
            if (majorDatabase!=null)
            {
                // The extra empty entry lets a job be set to require no major.
                return majorDatabase.Majors.Append(string.Empty);
            }
            return null;
        }
    }

    public class JobPara
    {
        [ValueDropdown("GetCompanyNameList")]
        public string CompanyName;

        /// <summary>
        /// Nullable, so an unset choice can be told apart from InstanceID 0.
        /// </summary>
        [ValueDropdown("GetJobList")]
        public int? Job;

        public System.Collections.IEnumerable GetCompanyNameList()
        {
            CompanyDatabase companyDatabase = Resources.Load<CompanyDatabase>("Database/CompanyDatabase");
            if (companyDatabase != null && companyDatabase.Companys != null)
            {
                System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
                foreach (Company company in companyDatabase.Companys)
                {
                    result.AddRange(company.CompanysName);
                }
                return result.Select(companyName => new ValueDropdownItem(companyName, companyName));
            }
            return null;
        }

        public System.Collections.IEnumerable GetJobList()
        {
            CompanyDatabase companyDatabase = Resources.Load<CompanyDatabase>("Database/CompanyDatabase");
            if (companyDatabase != null && companyDatabase.Companys != null)
            {
                System.Collections.Generic.List<Job> result = new System.Collections.Generic.List<Job>();
                foreach (Company company in companyDatabase.Companys)
                {
                    // Every company that lists CompanyName among its names contributes its jobs,
                    // so a name shared by two companies offers both job lists.
                    if (company.CompanysName.Contains(CompanyName))
                    {
                        result.AddRange(company.Jobs);
                    }
                }
                // Shows the job name but stores its InstanceID, the value CompanyDatabase.GetJob
                // looks up.
                return result.Select(job => new ValueDropdownItem(job.Name, job.InstanceID));
            }
            return null;
        }
    }

    [System.Serializable]
    public class JobParaList
    {
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction")]
        public System.Collections.Generic.List<JobPara> JobParas;

        public JobParaList()
        {
            JobParas = new System.Collections.Generic.List<JobPara>();
        }

        public void CustomAddFunction()
        {
            JobParas.Add(new JobPara());
        }
    }
}
