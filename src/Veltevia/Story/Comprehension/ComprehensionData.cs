using System;
using System.Collections.Generic;
using UnityEngine;

namespace Veltevia.Story.Comprehension
{
    public class ComprehensionData : ScriptableObject
    {
        [SerializeField]
        private List<QuestionData> questions = new List<QuestionData>();

        public IEnumerable<QuestionData> Questions { get { return questions; } }
    }

    [Serializable]
    public class QuestionData
    {
        /// <summary>
        /// Placeholder text shown until a question is written.
        /// </summary>
        const string InvalidAnswerText = "---";

        [SerializeField]
        private string question = InvalidAnswerText;

        [SerializeField]
        private List<string> answers = new List<string>();

        /// <summary>
        /// Index into answers; Question drops it if it is out of range.
        /// </summary>
        [SerializeField]
        private int correctAnswerIndex;

        public string Question { get { return question; } }
        public IEnumerable<string> Answers { get { return answers; } }
        public int CorrectAnswerIndex { get { return correctAnswerIndex; } }
    }
}
