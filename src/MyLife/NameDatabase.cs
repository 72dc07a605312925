/*
 * Keeps lists of surnames and male and female given names in an asset, and builds random names by
 * indexing each list with Utility.Random.GetRandom called on its count. An inspector button logs a
 * sample batch.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System;

namespace MyLife
{
    public class NameDatabase : SerializedScriptableObject
    {
        public List<string> LastName;
        public List<string> MaleFirstName;
        public List<string> FemaleFirstName;

        /// <summary>
        /// Logs 100 names: even i gives male and odd i gives female, so 50 of each, starting with
        /// male.
        /// </summary>
        [Button(ButtonSizes.Large)]
        public void Random()
        {
            for(int i=0;i<100;++i)
            {
                if (i % 2 == 0)
                {
                    Debug.Log("Male:" + GetRandomMaleName());
                }
                else
                {
                    Debug.Log("Female:" + GetRandomFemaleName()); 
                }
            }
        }

        public string GetRandomMaleFirstName()
        {
            // An empty list throws whatever index is drawn, so each list used needs at least one
            // entry.
            return MaleFirstName[Utility.Random.GetRandom(MaleFirstName.Count)];
        }

        public string GetRandomFemaleFirstName()
        {
            return FemaleFirstName[Utility.Random.GetRandom(FemaleFirstName.Count)];
        }

        public string GetRandomLastName()
        {
            return LastName[Utility.Random.GetRandom(LastName.Count)];
        }

        public string GetRandomMaleName()
        {
            // The surname comes first with no space, so "A" and "B" give "AB". It makes two
            // separate draws.
            return LastName[Utility.Random.GetRandom(LastName.Count)] + MaleFirstName[Utility.Random.GetRandom(MaleFirstName.Count)];
        }
        
        public string GetRandomFemaleName()
        {
            return LastName[Utility.Random.GetRandom(LastName.Count)] + FemaleFirstName[Utility.Random.GetRandom(FemaleFirstName.Count)];
        }
    }
}
