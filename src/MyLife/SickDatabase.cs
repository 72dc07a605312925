/*
 * Defines the editor data for illnesses and addictions. A SickDatabase asset holds per-severity
 * defaults plus lists of Sick and Addiction entries, and each entry carries a list of
 * PathologicalResponse items. A response names a public static method of Influence and keeps an
 * argument array shaped to that method's parameters, which is rebuilt by reflection whenever the
 * method changes. SickPara and AddictionPara expose the database names as dropdowns. Sick copies
 * its price range and cure chance from the severity table whenever its severity changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Para is an object array so it can hold arguments of mixed types for the chosen method.
    /// </summary>
    public class PathologicalResponse
    {
        [LabelText("Method")]
        [ValueDropdown("GetListOfResult", DropdownWidth = 150)]
        [OnValueChanged("OnChooseResult", false)]
        public string Method;
        [LabelText("Para")]
        [HideIf("HideIfResultIsNullOrEmpty", true),ListDrawerSettings(Expanded = true, HideAddButton = true, HideRemoveButton = true)]
        [GUIColor(0.75f, 0.9749624f, 1, 1)]
        public object[] Para;

        /// <summary>
        /// Rebuilds Para to match the chosen method, one slot per parameter. String parameters get
        /// an empty string, because string has no parameterless constructor for Activator; other
        /// parameters get a default instance, so an (int, bool) method yields { 0, false }. Earlier
        /// values are discarded. Activator throws for types without a public parameterless
        /// constructor. If the name resolves to no method, Para is left as it was.
        /// </summary>
        private void OnChooseResult()
        {
            Debug.Log(Method);
            var method = typeof(Influence).GetMethod(Method);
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
                       para.Add(Activator.CreateInstance(info.ParameterType));
                    }
                }

                Para = para.ToArray();
            }
        }

        /// <summary>
        /// Keeps the argument list hidden until a method is chosen.
        /// </summary>
        private bool HideIfResultIsNullOrEmpty()
        {
            return string.IsNullOrEmpty(Method);
        }

        /// <summary>
        /// Offers the names of Influence's public static methods, one per overload, plus an empty
        /// entry that lets the method be cleared.
        /// </summary>
        private IEnumerable<string> GetListOfResult()
        {
            var methods = typeof(Influence).GetMethods(
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Static
            ).ToList();
            var allString = new List<string>();
            foreach (var methodInfo in methods)
            {
                allString.Add(methodInfo.Name);
            }

            allString.Add(string.Empty);

            return allString;
        }
    }
    
    public class Sick
    {
        [PreviewField(80f), HideLabel]
        [HorizontalGroup("Split", 80f)]
        public Sprite Icon;
        
        [ReadOnly, VerticalGroup("Split/Meta")] public int InstanceID;
        [VerticalGroup("Split/Meta")] public string Name;
        [VerticalGroup("Split/Meta")] public int IllnessTime;
        [VerticalGroup("Split/Meta")] [OnValueChanged("OnSeverityValueChange", false)]
        public Severity Severity;

        public Vector2 RangePrice;

        [Range(0, 100)]
        public int CureProbability;
        [Range(0, 100)]
        public int ContagionProbability;
        [Range(0, 100)]
        public int DeadProbability;
        
        [VerticalGroup("Split/Meta")]
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction",
            Expanded = true)]
        public List<PathologicalResponse> PathologicalResponses;

        public Sick()
        {
            PathologicalResponses = new List<PathologicalResponse>();
            IllnessTime = int.MaxValue;
            // Runs the severity lookup right away, so a new entry starts with the defaults for its
            // initial Severity.
            OnSeverityValueChange();
        }

        private void CustomAddFunction()
        {
            PathologicalResponses.Add(new PathologicalResponse());
        }

        /// <summary>
        /// Loads the database again and copies the price range and cure probability for the current
        /// Severity over any values edited on this entry. The indexer throws if that severity has
        /// no entry; SickDatabase.OnEnable adds one for each enum value.
        /// </summary>
        public void OnSeverityValueChange()
        {
            var database = Resources.Load<SickDatabase>("Database/SickDatabase");
            if (database != null && database.SeverityDictionary != null)
            {
                RangePrice = database.SeverityDictionary[this.Severity].RangePrice;
                CureProbability = database.SeverityDictionary[this.Severity].CureProbability;
            }
        }
    }

    public class SickPara
    {
        [ValueDropdown("GetList")]
        public string Sick;

        /// <summary>
        /// Lists each sick's Name as both label and value, or returns null when the asset or the
        /// list is missing.
        /// </summary>
        public System.Collections.IEnumerable GetList()
        {
            var database = Resources.Load<SickDatabase>("Database/SickDatabase");
            if (database != null && database.Sicks != null)
            {
                return database.Sicks.Select(sick => new ValueDropdownItem(sick.Name, sick.Name));
            }
            return null;
        }
    }

    public class SickDetail
    {
        public Vector2 RangePrice;

        [Range(0, 100)]
        public int CureProbability;
    }

    public class Addiction
    {
        [PreviewField(80f), HideLabel]
        [HorizontalGroup("Split", 80f)]
        public Sprite Icon;
        
        [ReadOnly, VerticalGroup("Split/Meta")] public int InstanceID;
        [VerticalGroup("Split/Meta")] public string Name;
        
        [HideInInspector]
        public int SeverityLevel;

        [VerticalGroup("Split/Meta")]
        public int NormalCost;
        [Range(0, 100), VerticalGroup("Split/Meta")]
        public int NormalCureProbability;
        
        [VerticalGroup("Split/Meta")]
        public int LuxuryCost;
        [Range(0, 100), VerticalGroup("Split/Meta")]
        public int LuxuryCureProbability;

        [VerticalGroup("Split/Meta")]
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction",
            Expanded = true)]
        public List<PathologicalResponse> PathologicalResponses;

        public Addiction()
        {
            PathologicalResponses = new List<PathologicalResponse>();
        }

        private void CustomAddFunction()
        {
            PathologicalResponses.Add(new PathologicalResponse());
        }
    }

    public class AddictionPara
    {
        [ValueDropdown("GetList")]
        public string Addiction;

        public System.Collections.IEnumerable GetList()
        {
            var database = Resources.Load<SickDatabase>("Database/SickDatabase");
            if (database != null && database.Sicks != null)
            {
                return database.Addictions.Select(addiction => new ValueDropdownItem(addiction.Name, addiction.Name));
            }
            return null;
        }
    }

    class SickDatabase : SerializedScriptableObject
    {
        public Dictionary<Severity, SickDetail> SeverityDictionary;

        [ListDrawerSettings(CustomAddFunction = "CustomAddSickFunction"
            , ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<Sick> Sicks;
        
        [ListDrawerSettings(CustomAddFunction = "CustomAddAddictionFunction"
            , ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<Addiction> Addictions;

        private void OnEnable()
        {
            if (Sicks == null)
            {
                Sicks = new List<Sick>();
            }

            if (SeverityDictionary == null)
            {
                SeverityDictionary = new Dictionary<Severity, SickDetail>();
            }

            // Adds a blank SickDetail for every Severity value still missing and keeps the
            // existing ones, so Sick.OnSeverityValueChange finds every key.
            foreach (var e in Enum.GetValues(typeof(Severity)))
            {
                if (!SeverityDictionary.ContainsKey((Severity) e))
                {
                    SeverityDictionary.Add((Severity) e, new SickDetail());
                }
            }

            if (Addictions == null)
            {
                Addictions = new List<Addiction>();
            }
        }

        private void CustomAddSickFunction()
        {
            Sicks.Add(new Sick());
        }
        
        private void CustomAddAddictionFunction()
        {
            Addictions.Add(new Addiction());
        }

        /// <summary>
        /// The index comes from Utility.Random.GetRandom given the list count, as in
        /// RandomAddiction.
        /// </summary>
        public Sick RandomSick()
        {
            return Sicks[Utility.Random.GetRandom(Sicks.Count)];
        }
        public Addiction RandomAddiction()
        {
            return Addictions[Utility.Random.GetRandom(Addictions.Count)];
        }

        /// <summary>
        /// Both lookups return the first entry whose Name matches exactly, or null.
        /// </summary>
        public Sick GetSick(string sickName)
        {
           return Sicks.Find(sick => sick.Name == sickName);
        }
        
        public Addiction GetAddiction(string addictionName)
        {
            return Addictions.Find(addiction => addiction.Name == addictionName);
        }
        
        [Button(ButtonSizes.Large)]
        public void ResetInstanceID()
        {
            for (var i = 0; i < Sicks.Count; i++)
            {
                var sick = Sicks[i];
                sick.InstanceID = i;
            }
            for (var i = 0; i < Addictions.Count; i++)
            {
                var addiction = Addictions[i];
                addiction.InstanceID = i;
            }
        }
    }
}
