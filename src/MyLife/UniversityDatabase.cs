/*
 * Describes universities as editor data. Each University holds cost, length, required score,
 * majors and two optional conditions, and UniversityDatabase keeps the list with position-based
 * ids and lookups. A condition is stored as the name of a public instance method of the Condition
 * type plus an argument array. Choosing a name rebuilds that array by reflection to match the
 * method's parameters. MajorPara offers the majors of a separate MajorDatabase asset as a
 * dropdown.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using ValueDropdownItem = Sirenix.OdinInspector.ValueDropdownItem;

namespace MyLife
{
    public class University
    {
        [PreviewField(80f), HideLabel]
        [HorizontalGroup("Split", 80f)]
        public Sprite Icon;

        [ReadOnly]
        [VerticalGroup("Split/Meta")] 
        public int InstanceID;
        
        [VerticalGroup("Split/Meta")]
        public string Name;
        
        [VerticalGroup("Split/Meta")]
        public int AnnualTuition;
        
        [VerticalGroup("Split/Meta")]
        public int Years;
        
        [VerticalGroup("Split/Meta")]
        public int RequiredScore;

        [VerticalGroup("Split/Meta")]
        [ValueDropdown("GetListOfCondition", DropdownWidth = 150)]
        [OnValueChanged("OnChooseCondition", false)] 
        public string Condition;
        
        /// <summary>
        /// Filled by OnChooseCondition, and hidden while Condition is empty.
        /// </summary>
        [VerticalGroup("Split/Meta")]
        [HideIf("HideIfConditionIsNullOrEmpty", true)]
        [ListDrawerSettings(Expanded = true, HideAddButton = true, HideRemoveButton = true)]
        [GUIColor(0.75f, 0.9749624f, 1, 1)]
        public object[] ConditionPara;

        /// <summary>
        /// Uses the same method list as Condition but keeps its own arguments.
        /// </summary>
        [ValueDropdown("GetListOfCondition", DropdownWidth = 150)]
        [OnValueChanged("OnChooseScholarshipCondition", false)] 
        public string ScholarshipCondition;
        
        [HideIf("HideIfScholarshipConditionIsNullOrEmpty", true)]
        [ListDrawerSettings(Expanded = true, HideAddButton = true, HideRemoveButton = true)]
        public object[] ScholarshipConditionPara;

        [ListDrawerSettings(Expanded = true, ShowIndexLabels = true)]
        public List<string> Majors;

        public University()
        {
            Majors = new List<string>();
        }

        /// <summary>
        /// Builds one default argument per parameter of the chosen method: an empty string for
        /// string parameters and Activator's default instance otherwise, so a (string, int) method
        /// yields { "", 0 }. Earlier values are replaced; an unknown name leaves the array
        /// unchanged.
        /// </summary>
        private void OnChooseCondition()
        {
            var method = typeof(Condition).GetMethod(Condition);
            if (method != null)
            {
                var parameters = method.GetParameters();
                var para = new List<object>();
                foreach (var info in parameters)
                {
                    if (info.ParameterType == typeof(string))
                    {
                        para.Add(string.Empty);
                    }
                    else
                    {
                        para.Add(System.Activator.CreateInstance(info.ParameterType));
                    }
                   
                }

                ConditionPara = para.ToArray();
            }
        }
        
        /// <summary>
        /// Performs the same rebuild as OnChooseCondition, for the scholarship condition and its
        /// own array.
        /// </summary>
        private void OnChooseScholarshipCondition()
        {
            var method = typeof(Condition).GetMethod(ScholarshipCondition);
            if (method != null)
            {
                var parameters = method.GetParameters();
                var para = new List<object>();
                foreach (var info in parameters)
                {
                    if (info.ParameterType == typeof(string))
                    {
                        para.Add(string.Empty);
                    }
                    else
                    {
                        para.Add(System.Activator.CreateInstance(info.ParameterType));
                    }
                   
                }

                ScholarshipConditionPara = para.ToArray();
            }
        }

        private bool HideIfConditionIsNullOrEmpty()
        {
            return string.IsNullOrEmpty(Condition);
        }
        
        private bool HideIfScholarshipConditionIsNullOrEmpty()
        {
            return string.IsNullOrEmpty(ScholarshipCondition);
        }

        /// <summary>
        /// Shared by both condition dropdowns. Public instance methods include those inherited from
        /// object, such as ToString and Equals, so those names are listed too; the trailing empty
        /// entry lets a condition be cleared.
        /// </summary>
        private IEnumerable<string> GetListOfCondition()
        {
            var methods = typeof(Condition).GetMethods(
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Instance
            );
            var allString = new List<string>();
            foreach (var methodInfo in methods)
            {
                allString.Add(methodInfo.Name);
            }

            allString.Add(string.Empty);

            return allString;
        }

        private IEnumerable<string> GetListOfMajor()
        {
            var database = Resources.Load("Database/MajorDatabase") as MajorDatabase;
            if (database != null)
            {
                return database.Majors;
            }

            return null;
        }

        [CanBeNull]
        public string Random()
        {
            return Majors[Utility.Random.GetRandom(Majors.Count)];
        }
    }

    public class MajorPara
    {
        [ValueDropdown("GetListOfMajor")]
        public string Major;
        
        /// <summary>
        /// Returns the Majors of the MajorDatabase asset loaded by path, or null when the asset is
        /// not found.
        /// </summary>
        private IEnumerable<string> GetListOfMajor()
        {
            var database = Resources.Load("Database/MajorDatabase") as MajorDatabase;
            if (database != null)
            {
                return database.Majors;
            }

            return null;
        }
    }

    public class UniversityDatabase : SerializedScriptableObject
    {
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction",
            Expanded = true, ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<University> Universities;
        
        [HideInInspector]
        [HideLabel]
        [PreviewField(80f)]
        public Sprite Icon;

        /// <summary>
        /// Creates the list if it is missing, before the custom add function or the lookups touch
        /// it.
        /// </summary>
        private void OnEnable()
        {
            if (Universities == null)
            {
                Universities = new List<University>();
            }
        }

        private void CustomAddFunction()
        {
            Universities.Add(new University());
        }

        [CanBeNull]
        public University Random()
        {
            return Universities[Utility.Random.GetRandom(Universities.Count)];
        }

        [CanBeNull]
        public University GetUniversity(int? instanceId)
        {
            if (instanceId != null)
            {
                return Universities.Find(u => u.InstanceID == instanceId.Value);
            }

            return null;
        }
        
        [Button(ButtonSizes.Large)]
        public void ResetInstanceID()
        {
            for (var i = 0; i < Universities.Count; i++)
            {
                var university = Universities[i];
                university.InstanceID = i;
            }
        }
    }
}
