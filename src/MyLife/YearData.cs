/*
 * Holds one person's per-year state: addiction probabilities keyed by name, and the set of things
 * already done this year. Reset clears both dictionaries and isEnterPlastic, calls
 * RandomSequence.Random, and marks the parents, lover and children that PersonCollection can find
 * as not accompanied. StartHardNum and IsAddication are left unchanged by Reset.
 */
using System.Collections.Generic;
using Utility;

namespace MyLife
{
    public class YearData
    {
        public int StartHardNum;
        public bool IsAddication;
        public bool isEnterPlastic;
        public Dictionary<string, int> AddictionProbabilityDictionary;
        public Dictionary<string, bool> IsFirstDoSomethingDictionary;

        public YearData()
        {
            AddictionProbabilityDictionary = new Dictionary<string, int>();
            IsFirstDoSomethingDictionary = new Dictionary<string, bool>();
        }
        /// <summary>
        /// Both dictionaries are created before the null check, so a null person still gives a
        /// usable, empty object.
        /// </summary>
        public YearData(Person person)
        {
            AddictionProbabilityDictionary = new Dictionary<string, int>();
            IsFirstDoSomethingDictionary = new Dictionary<string, bool>();
            if (person == null)
            {
                return;
            }
            Reset(person);
        }

        /// <summary>
        /// Relatives whose ids are not found in PersonCollection are skipped.
        /// </summary>
        public void Reset(Person person)
        {
            isEnterPlastic = false;
            RandomSequence.Random();
            AddictionProbabilityDictionary.Clear();
            IsFirstDoSomethingDictionary.Clear();
            Person father = Singleton<PersonCollection>.Instance.FindPerson(person.Father);
            if (father != null)
            {
                father.WhetherAccompanied = false;
            }
            Person mother = Singleton<PersonCollection>.Instance.FindPerson(person.Mother);
            if (mother != null)
            {
                mother.WhetherAccompanied = false;
            }
            Person lover = Singleton<PersonCollection>.Instance.FindPerson(person.Lover);
            if (lover != null)
            {
                lover.WhetherAccompanied = false;
            }
            foreach (var item in person.Children)
            {
                Person child = Singleton<PersonCollection>.Instance.FindPerson(item);
                if (child != null)
                {
                    child.WhetherAccompanied = false;
                }
            }
        }

        /// <summary>
        /// Records the thing on first use: the first call with "x" returns true, and later calls
        /// return false until Reset clears the dictionary.
        /// </summary>
        public bool IsFirstDoSomething(string thing)
        {
            if (IsFirstDoSomethingDictionary.ContainsKey(thing))
            {
                return false;
            }
            IsFirstDoSomethingDictionary.Add(thing, true);
            return true;
        }

        /// <summary>
        /// Read-only check that returns true for something not yet done, without recording it.
        /// Calling it never changes later results of IsFirstDoSomething.
        /// </summary>
        public bool CheckFirstDoSomething(string thing)
        {
            if (IsFirstDoSomethingDictionary.ContainsKey(thing))
            {
                return false;
            }
            return true;
        }
    }
}
