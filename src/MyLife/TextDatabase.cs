/*
 * Holds editor lists of text entries and a list of WayOfAccompany items, and returns a random pick
 * from that list.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class TextDatabase : SerializedScriptableObject
    {
        [ListDrawerSettings(ShowIndexLabels = true)]
        public List<string> Clubs;
        
        [ListDrawerSettings(ShowIndexLabels = true)]
        public List<string> Movies;
        
        [ListDrawerSettings(ShowIndexLabels = true)]
        public List<string> WayOfPregnant;
        
        [ListDrawerSettings(Expanded = true, ShowIndexLabels = true, ListElementLabelName = "Content", CustomAddFunction = "CustomAddFunction")]
        public List<WayOfAccompany> WayOfAccompanys;

        private void OnEnable()
        {
        }

        /// <summary>
        /// Appends a newly constructed item when the editor's add button is used.
        /// </summary>
        public void CustomAddFunction()
        {
            WayOfAccompanys.Add(new WayOfAccompany());
        }

        /// <summary>
        /// Uses Utility.Random.GetRandom with the list count as the index.
        /// </summary>
        public WayOfAccompany RandomWayOfAccompany()
        {
            return WayOfAccompanys[Utility.Random.GetRandom(WayOfAccompanys.Count)];
        }
    }
}
