/*
 * Models military branches, each with a ladder of ranks, in a database asset that picks branches
 * and ranks at random and finds them by InstanceID. ResetInstanceID numbers each branch by its
 * position and packs each rank ID from its branch position and rank position.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class MilitaryRank
    {
        [ReadOnly]public int InstanceID;

        public string Name;

        public int Salary;

        public int Years;

        public ConditionMethod Condition;
    }

    public class Military
    {
        [HideLabel][PreviewField(80, ObjectFieldAlignment.Left)][HorizontalGroup("Split", 80)]
        public Sprite Icon;

        [ReadOnly]
        [VerticalGroup("Split/Meta")]
        public int InstanceID;

        [VerticalGroup("Split/Meta")]
        public string Name;

        [VerticalGroup("Split/Meta"),ListDrawerSettings(ListElementLabelName = "Name")]
        public List<MilitaryRank> MilitaryRanks;

        [ListDrawerSettings(ListElementLabelName = "Name")]
        public List<ConditionMethod> ConditionMethods;

        public MilitaryRank GetMilitaryRank(int? instanceId)
        {
            if (instanceId.HasValue)
            {
                // Ranks are matched against their packed IDs, not their list positions.
                return MilitaryRanks.Find(u => u.InstanceID == instanceId.Value);
            }

            return null;
        }

        public MilitaryRank RandomRank()
        {
            // An empty rank list leaves no valid index.
            return MilitaryRanks[Utility.Random.GetRandom(MilitaryRanks.Count)];
        }
    }

    public class MilitaryDatabase : SerializedScriptableObject
    {
        [HideInInspector]
        [HideLabel][PreviewField(80, ObjectFieldAlignment.Left)]
        public Sprite Icon;

        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction",Expanded = true, ShowIndexLabels = true,
            ListElementLabelName = "Name")]
        public List<Military> Militarys;

        void OnEnable()
        {
            if (Militarys==null)
            {
                Militarys = new List<Military>();
            }
        }

        private void CustomAddFunction()
        {
            Militarys.Add(new Military());
        }

        public Military Random()
        {
            return Militarys[Utility.Random.GetRandom(Militarys.Count)];
        }

        public Military GetMilitary(int? instanceId)
        {
            if (instanceId.HasValue)
            {
                return Militarys.Find(u => u.InstanceID == instanceId.Value);
            }

            return null;
        }

        [Button(ButtonSizes.Large)]
        public void ResetInstanceID()
        {
            for (int i = 0; i < Militarys.Count; i++)
            {
                Military military = Militarys[i];
                // Branch IDs are plain list indices.
                military.InstanceID = i;
                // The null-conditional count skips a branch that has no rank list, because
                // comparing with a null count is false.
                for (int j = 0; j <military.MilitaryRanks?.Count; j++)
                {
                    MilitaryRank militaryRank = military.MilitaryRanks[j];
                    // Rank positions start at 1 in the low seven bits: branch 2, first rank gives
                    // 2 << 7 | 1 = 257, so no rank ID is ever 0.
                    militaryRank.InstanceID = i << 7 | (j+1);
                }
            }
        }
    }
}
