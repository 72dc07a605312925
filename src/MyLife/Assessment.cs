/*
 * Holds an assessment's text and a list of ConditionMethod entries, with an inspector add button
 * that appends empty conditions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyLife
{
    public class Assessment
    {
        public string Content;
        [Sirenix.OdinInspector.ListDrawerSettingsAttribute(CustomAddFunction = "CustomAddFunction", Expanded =true, ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<ConditionMethod> AssessmentConditions;
        public Assessment()
        {
            AssessmentConditions = new List<ConditionMethod>();
        }

        /// <summary>
        /// The list attribute names this method as its CustomAddFunction, so the inspector's add
        /// button appends a new ConditionMethod through it.
        /// </summary>
        private void CustomAddFunction()
        {
            AssessmentConditions.Add(new ConditionMethod());
        }
    }
}
