/*
 * Stores real estate developers and their properties in an editor asset. It also supplies two
 * linked dropdowns that let another object pick a developer and then one of that developer's
 * properties by name. ResetInstanceID builds each property id from both list positions, and
 * FindRealEstate scans every developer to match an id.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using ValueDropdownItem = Sirenix.OdinInspector.ValueDropdownItem;

namespace MyLife
{
    public class RealEstateDevelopers
    {
        [PreviewField(80f), HideLabel]
        [HorizontalGroup("Split", 80f)]
        public Sprite Icon;

        [VerticalGroup("Split/Meta")] public string Name;
        [VerticalGroup("Split/Meta")] [Multiline] public string Introduction;

        /// <summary>
        /// The custom add function makes the editor's add button append a freshly constructed
        /// RealEstate.
        /// </summary>
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction", Expanded = true,
            ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<RealEstate> RealEstates = new List<RealEstate>();

        private void CustomAddFunction()
        {
            RealEstates.Add(new RealEstate());
        }
    }

    public class RealEstate
    {
        [PreviewField(60f), HideLabel]
        [HorizontalGroup("Split", 60f)]
        public Sprite RealEstateSprite;

        [ReadOnly]
        [VerticalGroup("Split/Meta")]
        public int InstanceID;

        [VerticalGroup("Split/Meta")]
        public string Name;

        [VerticalGroup("Split/Meta")]
        public Vector2Int PriceRange;

        [VerticalGroup("Split/Meta")]
        public Vector3Int BrLrBa;
    }

    public class RealEstatePara
    {
        [ValueDropdown("GetRealEstateDevelopersList")]
        public string Developers;

        [ValueDropdown("GetRealEstateList")]
        public string RealEstate;

        /// <summary>
        /// Loads the database from Resources on every call and offers each developer's Name as both
        /// label and value; returns null if the asset or its list is missing.
        /// </summary>
        public System.Collections.IEnumerable GetRealEstateDevelopersList()
        {
            var database = Resources.Load<RealEstateDatabase>("Database/RealEstateDatabase");
            if (database != null && database.RealEstateDeveloperses != null)
            {
                return database.RealEstateDeveloperses.Select(realEstateDevelopers =>
                    new ValueDropdownItem(realEstateDevelopers.Name, realEstateDevelopers.Name));
            }
            return null;
        }

        /// <summary>
        /// Needs Developers to be set first: it takes the first developer whose Name matches
        /// exactly and lists that developer's properties by Name, giving null when none matches.
        /// </summary>
        public System.Collections.IEnumerable GetRealEstateList()
        {
            var database = Resources.Load<RealEstateDatabase>("Database/RealEstateDatabase");
            if (database != null && database.RealEstateDeveloperses != null)
            {
                var developers =
                    database.RealEstateDeveloperses.Find(realEstateDevelopers => realEstateDevelopers.Name == Developers);
                if (developers != null)
                {
                    return developers.RealEstates.Select(realEstate =>
                        new ValueDropdownItem(realEstate.Name, realEstate.Name));
                }
            }

            return null;
        }
    }

    public class RealEstateDatabase : SerializedScriptableObject
    {
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction", Expanded = true,
            ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<RealEstateDevelopers> RealEstateDeveloperses;

        /// <summary>
        /// Creates the list if it is missing, so the custom add function and the lookups can use
        /// it.
        /// </summary>
        private void OnEnable()
        {
            if (RealEstateDeveloperses == null)
            {
                RealEstateDeveloperses = new List<RealEstateDevelopers>();
            }
        }

        private void CustomAddFunction()
        {
            RealEstateDeveloperses.Add(new RealEstateDevelopers());
        }
        
        [Button(ButtonSizes.Large)]
        public void ResetInstanceID()
        {
            for (var i = 0; i < RealEstateDeveloperses.Count; i++)
            {
                var developers = RealEstateDeveloperses[i];
                for (var j = 0; j < developers.RealEstates.Count; j++)
                {
                    var realEstate = developers.RealEstates[j];
                    realEstate.InstanceID = (i << 7) | j;
                }
            }
        }

        [CanBeNull]
        public RealEstate FindRealEstate(int? instanceID)
        {
            if (instanceID == null)
            {
                return null;
            }

            foreach (var realEstateDevelopers in RealEstateDeveloperses)
            {
                foreach (var realEstate in realEstateDevelopers.RealEstates)
                {
                    if (realEstate.InstanceID == instanceID.GetValueOrDefault() && instanceID != null)
                    {
                        return realEstate;
                    }
                }
            }

            return null;
        }
    }
}
