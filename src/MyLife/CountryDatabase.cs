/*
 * Stores countries with their cities and picks either at random; RandomCity finds a country by
 * name and falls back to a localized placeholder.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    public class Country
    {
        [HideLabel][PreviewField(80, ObjectFieldAlignment.Left)][HorizontalGroup("Split", 80)]
        public Sprite Icon;

        public string Name;

        [ListDrawerSettings(Expanded = true, ShowIndexLabels = true)]
        public List<string> City = new List<string>();

        /// <summary>
        /// 随机选择一个城市
        /// </summary>
        public string Random()
        {
            // Scales the random fraction by the city count and truncates it to an index; callers
            // must make sure the list is not empty, as RandomCity does.
            return City[(int) (MersenneTwister.MT19937.Real2() * City.Count)];
        }
    }

    /// <summary>
    /// 国家数据库
    /// </summary>
    public class CountryDataBase : SerializedScriptableObject
    {
        [ListDrawerSettings(CustomAddFunction = "CustomAddFunction", Expanded = true, ShowIndexLabels = true, ListElementLabelName = "Name")]
        public List<Country> Countries;

        void OnEnable()
        {
            if (Countries == null)
            {
                Countries = new List<Country>();
            }
        }

        private void CustomAddFunction()
        {
            Countries.Add(new Country());
        }

        /// <summary>
        /// 随机选择一个国家
        /// </summary>
        public string RandomCountry()
        {
            // Returns only the name of the chosen country; an empty list leaves no valid index.
            return Countries[Utility.Random.GetRandom(Countries.Count)].Name;
        }

        /// <summary>
        /// An unknown country, or one without cities, gives a localized placeholder instead of null.
        /// </summary>
        public string RandomCity(string countryName)
        {
            // Matches the first country whose Name equals the argument exactly.
            Country country = Countries.Find(c => c.Name == countryName);
            if (country!=null && country.City.Count > 0)
            {
                return country.Random();
            }
            return Localization.L.GetString("未知国家");
        }
    }
}
