/*
 * Keeps every Person of the current life in one singleton, keyed by the string form of each
 * person's InstanceID. PutInto hands those ids out from the running Index counter. Me lazily finds
 * and caches the player among the entries. NextYear ages the player first and then the others,
 * dropping any entry with no Appellation. Reset empties the collection and restarts numbering, and
 * Load swaps a deserialized instance in as the shared one.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace MyLife
{
    public class PersonCollection : Singleton<PersonCollection>
    {
        private Dictionary<string, Person> m_Persons;
        private Person m_Me;
        /// <summary>
        /// Holds the next id PutInto will assign; it only grows until Reset sets it back to 0.
        /// </summary>
        public int Index;

        private PersonCollection()
        {
            m_Persons = new Dictionary<string, Person>();
        }

        public Dictionary<string, Person> Persons
        {
            get { return m_Persons; }
            set { m_Persons = value; }
        }

        [LitJson.JsonIgnore]
        public Person Me
        {
            get
            {
                if (m_Me == null)
                {
                    // Me is excluded from JSON, so after loading it is rebuilt on first access
                    // from whichever entry reports IsMe; First throws if no entry does.
                    m_Me = m_Persons.Where(pair => pair.Value.IsMe()).First().Value;
                }

                return m_Me;
            }
            set { m_Me = value; }
        }

        public void Reset()
        {
            m_Persons.Clear();
            m_Me = null;
            Index = 0;
        }

        public Person FindPerson(int? instanceID)
        {
            if (instanceID != null)
            {
                // Looks up by the same string key PutInto uses, so id 3 is found under "3"; a null
                // or unknown id gives null.
                if (m_Persons.ContainsKey(instanceID.ToString()))
                {
                    return m_Persons[instanceID.ToString()];
                }
            }

            return null;
        }

        /// <summary>
        /// 放入person，并唯一化
        /// </summary>
        public void PutInto(Person person)
        {
            // With Index at 0 the person gets id 0 under key "0" and Index moves to 1;
            // Dictionary.Add throws if that key is already taken.
            var currentIndex = Index;
            Index += 1;

            person.InstanceID = currentIndex;
            m_Persons.Add(currentIndex.ToString(), person);
        }

        public void NextYear()
        {
            if (Me != null)
            {
                // Iterates over a snapshot because entries are removed from the dictionary inside
                // the loop. It is taken before the player's year, so a baby born then stays 0.
                var list = m_Persons.ToList();
                Me.NextYear();

                if (Me.LifeStatus == LifeStatus.Death)
                {
                    return;
                }

                foreach (var pair in list)
                {
                    // The player was already aged above.
                    if (pair.Value.IsMe())
                    {
                        continue;
                    }
                    // People with a null or empty Appellation are dropped rather than aged.
                    if (string.IsNullOrEmpty(pair.Value.Appellation))
                    {
                        m_Persons.Remove(pair.Key);
                    }
                    else
                    {
                        pair.Value.NextYear();
                    }
                }
            }
        }

        public static void Load([CanBeNull] PersonCollection instance)
        {
            if (instance != null)
            {
                mInstance = instance;
            }
        }
    }
}
