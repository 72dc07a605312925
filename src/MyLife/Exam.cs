/*
 * Runs a five-question exam as a chain of queued dialogs and records the outcome. StartExam resets
 * the shared state (used question hashes, answered count and UserInfo.Score) and queues all five
 * question dialogs at once. Each answer click scores, destroys its dialog and increments the
 * count. The fifth answer calls ExamResult, which places a score dialog right after that question
 * and writes history. For the college exam, the result's button leads into choosing a university.
 * Start must run before StartExam, because it creates the hash list and fetches the question
 * database.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class Exam : MonoSingleton<Exam>
    {
        private QuestionDatabase m_QuestionDatabase;
        /// <summary>
        /// Counts the questions answered in the current exam. Reaching 5 triggers the result.
        /// </summary>
        private int m_ShowCount;

        /// <summary>
        /// Hash codes of questions already shown in this exam, so none is drawn twice.
        /// </summary>
        private List<int> m_QuestionHashCodes;

        void Start()
        {
            m_QuestionHashCodes = new List<int>();
            m_QuestionDatabase = Database.Instance.GetDatabase<QuestionDatabase>();
        }

        public void StartExam(ExamType type)
        {
            m_QuestionHashCodes.Clear();
            m_ShowCount = 0;
            // Score restarts at 0 and gains 20 per correct answer, so five questions give a range
            // of 0 to 100. EducationPanel compares this total with RequiredScore.
            UserInfo.Instance.Score = 0;
            MonoSingleton<Dialog>.Instance().ShowResultDialog(
                type == ExamType.TheAcademicTestForTheJuniorHighSchoolStudents ? Localization.L.GetString("中考") : Localization.L.GetString("高考"),
                Localization.L.GetString("考试要来了，不要紧张哦"), Display.AddLast);
            // All five question dialogs are built and queued here, before any is answered.
            for (int i = 0; i < 5; i++)
            {
                ShowQuestionDialog(type);
            }
        }

        public void ShowQuestionDialog(ExamType type)
        {
            Question question;
            switch (type)
            {
                case ExamType.TheAcademicTestForTheJuniorHighSchoolStudents:
                    // Redraws until it gets a question whose hash is not yet in the list, so one
                    // exam never repeats a question as judged by GetHashCode.
                    do
                    {
                        question = m_QuestionDatabase.RandomTheAcademicTestForTheJuniorHighSchoolStudents();
                    } while (m_QuestionHashCodes.Contains(question.GetHashCode()));
                    break;
                case ExamType.TheNationalCollegeEntranceExamination:
                    do
                    {
                        question = m_QuestionDatabase.RandomTheNationalCollegeEntranceExamination();
                    } while (m_QuestionHashCodes.Contains(question.GetHashCode()));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }

            m_QuestionHashCodes.Add(question.GetHashCode());

            var dialog = Instantiate(
               MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy,
               MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("考试");
            DialogObj dialogObj = new DialogObj(dialog, AnimType.Scale);
            dialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("请看题");
            Transform content = dialog.transform.Find("Content");
            if (!string.IsNullOrEmpty(question.Content))
            {
                Text text = content.Find("Text").GetComponent<Text>();
                text.text = question.Content;
            }

            Transform optionContainer = dialog.transform.Find("OptionContainer");
            for (int i = 0; i < question.Answer.Count; i++)
            {
                string answer = question.Answer[i];
                Button option;
                // Answer[0] is the correct one. It reuses the template's existing Option button
                // and awards 20 points, while the other answers get new buttons that score
                // nothing.
                if (i == 0)
                {
                    option = optionContainer.Find("Option").GetComponent<Button>();
                    option.onClick.AddListener(() =>
                    {
                        UserInfo.Instance.Score += 20;
                        Destroy(dialog);
                        m_ShowCount++;
                        if (m_ShowCount >= 5)
                        {
                            // The DialogObj of the fifth answered question is passed so the result
                            // dialog can be placed right after it.
                            ExamResult(dialogObj, type);
                        }
                    });
                }
                else
                {
                    option = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    option.onClick.AddListener(() =>
                    {
                        Destroy(dialog);
                        m_ShowCount++;
                        if (m_ShowCount >= 5)
                        {
                            ExamResult(dialogObj, type);
                        }
                    });
                }
                option.transform.Find("Text").GetComponent<Text>().text = answer;
            }

            // Moves each child to a random sibling index so the correct answer is not always
            // first.
            for (int i = 0; i < optionContainer.childCount; i++)
            {
                optionContainer.GetChild(i).SetSiblingIndex(Utility.Random.GetRandom(optionContainer.childCount));
            }

            if (question.Icon != null)
            {
                var image = Instantiate(MonoSingleton<GameCanvas>.Instance().Image, optionContainer);
                image.sprite = question.Icon;
                image.rectTransform.sizeDelta = new Vector2(256, 256);
                // Added after the shuffle and moved to index 0, so the picture always sits above
                // the answers.
                image.transform.SetSiblingIndex(0);
            }

            MonoSingleton<Dialog>.Instance().AddLast(dialogObj);
        }

        public void ExamResult(DialogObj dialogObj, ExamType type)
        {
            var dialog = Instantiate(
               MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy,
               MonoSingleton<GameCanvas>.Instance().DialogContainer);
            DialogObj resultDialogObj = new DialogObj(dialog, AnimType.Scale);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("考试");
            dialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("公布成绩");
            Transform content = dialog.transform.Find("Content");
            content.Find("Text").GetComponent<Text>().text = Utility.Text.Format(Localization.L.GetString("你考了{0}分"), UserInfo.Instance.Score);
            Transform optionContainer = dialog.transform.Find("OptionContainer");
            Button option = optionContainer.Find("Option").GetComponent<Button>();
            option.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("确定");
            option.onClick.AddListener(() =>
            {
                // Only the college exam moves on to the university dialog, and only after the
                // player confirms.
                if (type == ExamType.TheNationalCollegeEntranceExamination)
                {
                    MonoSingleton<Status>.Instance().ShowGoToUniversityDialog();
                }
                Destroy(dialog);
            });
            if (type == ExamType.TheAcademicTestForTheJuniorHighSchoolStudents)
            {
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我中考考了{0}分"), UserInfo.Instance.Score);
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我从{0}毕业了"), UserInfo.Instance.Me.OtherSchoolName);
                // Passing the junior exam assigns a new school name built from the player's city
                // and a random number from GetRandom(1, 10), written through ChineseNumber.
                UserInfo.Instance.Me.OtherSchoolName = Utility.Text.Format(Localization.L.GetString("{0}第{1}中学"), UserInfo.Instance.Me.City, ChineseNumber.GetValue(Utility.Random.GetRandom(1, 10)));
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我开始上高中了"));
                MonoSingleton<EventTimeline>.Instance().MustRandomForEvent("Examination", null);
            }
            else
            {
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我高考考了{0}分"), UserInfo.Instance.Score);
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我从{0}毕业了"), UserInfo.Instance.Me.OtherSchoolName);
            }

            MonoSingleton<Dialog>.Instance().AddAfter(dialogObj, resultDialogObj);
        }
    }
}
