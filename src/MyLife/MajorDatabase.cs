/*
 * Holds the list of major names offered in job dropdowns; the list is created empty when the asset
 * has none.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class MajorDatabase : SerializedScriptableObject
    {
        [ListDrawerSettings(Expanded = true, ShowIndexLabels = true)]
        public List<string> Majors;

        private void OnEnable()
        {
            if (Majors==null)
            {
                Majors = new List<string>();
            }
        }
    }
}
