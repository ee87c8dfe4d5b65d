/*
 * Loads the comprehension questions for the current letter from Resources and turns each into a
 * Question with the set attempt count. UpdateQuestions picks the next batch exposed through
 * IComprehensionController.Questions, preferring questions never shown, then ones not yet solved,
 * and every question's Checked event re-raises Changed. When every shown question is solved the
 * current stage is completed through SceneManager. The shown list stays empty until
 * UpdateQuestions is first called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibrary.Extensions;
using UnityLibrary.Additions;
using Veltevia.Story;

namespace Veltevia.Story.Comprehension
{
    public class ComprehensionController : MonoBehaviourSingletone<ComprehensionController>, IComprehensionController
    {
        [SerializeField]
        private string comprehensionDataPath;

        [SerializeField]
        private int attemptsCount = 1;

        [SerializeField]
        private int maxQuestionsCount = 3;

        /// <summary>
        /// Filled with the current letter and comprehensionDataPath, so letter B and path Quiz give
        /// "Letters/B/Quiz".
        /// </summary>
        [SerializeField]
        private string dataPathTemplate = "Letters/{0}/{1}";

        private ComprehensionData comprehensionData;
        private List<IQuestion> questionList = new List<IQuestion>();
        /// <summary>
        /// Every question ever picked; entries repeat across rounds, which the Contains checks
        /// ignore.
        /// </summary>
        private List<IQuestion> usedQuestionList = new List<IQuestion>();
        private List<IQuestion> solvedQuestionList = new List<IQuestion>();

        private List<IQuestion> questions = new List<IQuestion>();
        IEnumerable<IQuestion> IComprehensionController.Questions { get { return questions; } }

        public event Action Changed;

        private void Awake()
        {
            InitSingletone(this);

            string comprehensionDataFullPath = string.Format(dataPathTemplate, SceneManager.Instance.CurrentLetter, comprehensionDataPath);
            comprehensionData = Resources.Load<ComprehensionData>(comprehensionDataFullPath);
            // Without data the question list stays empty, so every batch is empty and Win is never
            // reached.
            if (!MonoBehaviourExtensions.Check(this, "comprehensionData", comprehensionData != null, LogType.Warning))
                return;

            foreach (QuestionData data in comprehensionData.Questions)
            {
                if (data == null)
                {
                    continue;
                }

                Question question = new Question(data.Question, data.Answers, data.CorrectAnswerIndex, attemptsCount);
                question.Checked += OnQuestionChecked;

                questionList.Add(question);
            }
        }

        public void UpdateQuestions()
        {
            // Solved states are saved here because the Reset loop below sets every question back
            // to Undefined.
            solvedQuestionList.AddRange(questionList.Where(q => q.State == CheckingState.Solved  && !solvedQuestionList.Contains(q)));

            foreach (IQuestion question in questionList)
            {
                question.Reset();
            }

            List<IQuestion> newQuestionList = new List<IQuestion>();
            // Fills up to maxQuestionsCount slots in list order: with 5 questions and a maximum of
            // 3, round one takes q0, q1, q2, and round two takes q3, q4, then the first of q0 to
            // q2 not yet solved, or else q0.
            for (int i = 0; i < maxQuestionsCount && i < questionList.Count(); i++)
            {
                if (questionList.Except(newQuestionList).Any(q => !usedQuestionList.Contains(q)))
                {
                    newQuestionList.Add(questionList.Except(newQuestionList).First(q => !usedQuestionList.Contains(q)));
                    continue;
                }

                if (questionList.Except(newQuestionList).Any(q => !solvedQuestionList.Contains(q)))
                {
                    newQuestionList.Add(questionList.Except(newQuestionList).First(q => !solvedQuestionList.Contains(q)));
                    continue;
                }

                newQuestionList.Add(questionList.Except(newQuestionList).First());
            }
            usedQuestionList.AddRange(newQuestionList);

            // Rebuilt in questionList order rather than in pick order.
            questions.Clear();
            foreach (IQuestion question in questionList)
            {
                if (newQuestionList.Contains(question))
                {
                    questions.Add(question);
                }
            }

            EventSender.SendEvent(Changed);
        }

        private void OnQuestionChecked(IQuestion question)
        {
            EventSender.SendEvent(Changed);

            // An empty shown list never counts as a win.
            if (questions.Count() > 0)
            {
                if (questions.All(q => q.State == CheckingState.Solved))
                {
                    Win();
                }
            }
        }

        private void Win()
        {
            SceneManager.Instance.CompleteCurrentStage();
        }
    }
}
