/*
 * Keeps two editable lists of Assessment entries, a life plan and a life assessment, each with its
 * own add callback in the Inspector.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace MyLife
{
    public class LifeAssessmentDatabase : SerializedScriptableObject
    {
        #region 人生规划
        [ListDrawerSettings(CustomAddFunction = "LifeProfileCustomAddFunction", Expanded = true, 
              ShowIndexLabels = true, ListElementLabelName = "Content")]
        public List<Assessment> LifeProfile;

        private void LifeProfileCustomAddFunction()
        {
            LifeProfile.Add(new Assessment());
        }
        #endregion

        #region 人生评估
        [ListDrawerSettings(CustomAddFunction = "LifeAssessmentsCustomAddFunction", Expanded = true, 
              ShowIndexLabels = true, ListElementLabelName = "Content")]
        public List<Assessment> LifeAssessments;

        private void LifeAssessmentsCustomAddFunction()
        {
            LifeAssessments.Add(new Assessment());
        }
        #endregion

        /// <summary>
        /// Creates LifeAssessments when the asset comes up without one, so its add callback has a
        /// list to append to.
        /// </summary>
        void OnEnable()
        {
            if (LifeAssessments == null)
            {
                LifeAssessments = new List<Assessment>();
            }
        }

    }
}
