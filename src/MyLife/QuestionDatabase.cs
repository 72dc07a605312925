/*
 * Holds four editor-filled pools of quiz questions and returns a random pick from any pool. Each
 * Question pairs an icon and a prompt with its list of answers.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MyLife
{
    [System.Serializable]
    public class Question
    {
        [PreviewField(55f), HideLabel]
        [HorizontalGroup("Split", 55f)]
        public Sprite Icon;

        [VerticalGroup("Split/Meta")] public string Content;

        [VerticalGroup("Split/Meta")] public List<string> Answer;

        public Question()
        {
            // Starts with an empty list, so answers can be added without a null check.
            Answer = new List<string>();
        }
    }

    public class QuestionDatabase : SerializedScriptableObject
    {
        /// <summary>
        /// Odin labels each entry with its index and its Content text.
        /// </summary>
        [ListDrawerSettings(ShowIndexLabels = true, ListElementLabelName = "Content")]
        public List<Question> TheAcademicTestForTheJuniorHighSchoolStudents;

        [ListDrawerSettings(ShowIndexLabels = true, ListElementLabelName = "Content")]
        public List<Question> TheNationalCollegeEntranceExamination;

        [ListDrawerSettings(ShowIndexLabels = true, ListElementLabelName = "Content")]
        public List<Question> SuperBrainQuestions;
        
        [ListDrawerSettings(ShowIndexLabels = true, ListElementLabelName = "Content")] 
        public List<Question> DrivingLicenseQuestions;
    

        private void OnEnable()
        {
        }

        /// <summary>
        /// All four Random methods share one shape: the pool's Count goes to
        /// Utility.Random.GetRandom, and the result is used directly as the list index with no
        /// other check.
        /// </summary>
        public Question RandomTheAcademicTestForTheJuniorHighSchoolStudents()
        {
            return TheAcademicTestForTheJuniorHighSchoolStudents[
                Utility.Random.GetRandom(TheAcademicTestForTheJuniorHighSchoolStudents.Count)];
        }

        public Question RandomTheNationalCollegeEntranceExamination()
        {
            return TheNationalCollegeEntranceExamination[
                Utility.Random.GetRandom(TheNationalCollegeEntranceExamination.Count)];
        }

        public Question RandomSuperBrainQuestions()
        {
            return SuperBrainQuestions[Utility.Random.GetRandom(SuperBrainQuestions.Count)];
        }

        public Question RandomDrivingLicenseQuestion()
        {
            return DrivingLicenseQuestions[Utility.Random.GetRandom(DrivingLicenseQuestions.Count)];
        }
    }
}
