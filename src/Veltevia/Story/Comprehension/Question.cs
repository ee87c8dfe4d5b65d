/*
 * A multiple-choice question with limited attempts, used through IQuestion. The constructor keeps
 * only non-empty, distinct answer texts and moves the correct index to match. Each accepted
 * CheckAnswer call uses one attempt and replaces the chosen QuestionAnswer with a marked copy;
 * once solved or out of attempts the question locks and disables the answers left. Checked fires
 * after each accepted check and on Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibrary.Extensions;
using UnityLibrary.Additions;

namespace Veltevia.Story.Comprehension
{
    public class Question : IQuestion
    {
        public const int InvalidAnswerIndex = -1;

        private List<IQuestionAnswer> answers = new List<IQuestionAnswer>();
        IEnumerable<IQuestionAnswer> IQuestion.Answers { get { return answers; } }
        private string text = "---";
        private int correctAnswerIndex = InvalidAnswerIndex;
        private CheckingState state;
        private int attemptsLeft;
        private int attemptsCount;

        public event Action<IQuestion> Checked;

        public Question(string text, IEnumerable<string> answers, int correctAnswerIndex, int attemptsCount)
        {
            // Filled first, because the index lookup and the attempt clamp below read the filtered
            // list.
            CreatAnswers(answers);

            if (!string.IsNullOrEmpty(text))
            {
                this.text = text;
            }

            // The index is checked against the raw list, then moved to where its answer stands once
            // empty and duplicate answers are removed; an empty correct answer leaves it invalid.
            if (correctAnswerIndex >= 0 && correctAnswerIndex < answers.Count())
            {
                // For answers a, empty, b with index 2 the text b is found at 1; for a, b, a with
                // index 2 the first a, at 0, is used.
                this.correctAnswerIndex = this.answers.FindIndex(a => a.Text == answers.ElementAt(correctAnswerIndex));
            }

            if (!this.answers.Any())
            {
                Debug.LogWarning("Question has empy answers list");
            }
            else if (this.correctAnswerIndex == InvalidAnswerIndex)
            {
                Debug.LogWarning("Question has invalid correct answer index");
            }

            if (string.IsNullOrEmpty(text))
            {
                Debug.LogWarning("Question has empy text");
            }

            // At least one attempt and no more than the answers kept; 5 requested with 3 answers
            // gives 3.
            this.attemptsCount = Mathf.Clamp(attemptsCount, 1, this.answers.Count());
            this.attemptsLeft = attemptsCount;
        }

        CheckingState IQuestion.State { get { return state; } }
        string IQuestion.Text { get { return text; } }
        int IQuestion.AttemptsLeft { get { return AttemptsLeft; } }

        bool IQuestion.CheckAnswer(int answerIndex)
        {
            return CheckAnswer(answerIndex);
        }

        bool IQuestion.CheckAnswer(IQuestionAnswer question)
        {
            // Matched by reference, and checked answers are replaced by new objects, so an answer
            // taken before a check or Reset no longer matches and is refused.
            if (question == null || !answers.Contains(question))
            {
                return false;
            }

            return CheckAnswer(answers.IndexOf(question));
        }

        void IQuestion.Reset()
        {
            // Rebuilding from the current texts gives fresh Undefined answers in the same order,
            // so correctAnswerIndex still points at the right one.
            CreatAnswers(answers.Select(a => a.Text).ToList());
            this.state = CheckingState.Undefined;
            this.attemptsLeft = this.attemptsCount;

            EventSender.SendEvent(Checked, this);
        }

        private void CreatAnswers(IEnumerable<string> answerList)
        {
            answers.Clear();
            foreach (string answer in answerList)
            {
                if (string.IsNullOrEmpty(answer))
                {
                    continue;
                }
                if (answers.Any(answ => answ.Text == answer))
                {
                    continue;
                }

                answers.Add(new QuestionAnswer(answer, CheckingState.Undefined));
            }
        }

        private bool CheckAnswer(int answerIndex)
        {
            // Refuses calls once decided, out of range, or on an answer already picked; none of
            // these use an attempt or fire Checked.
            if (state != CheckingState.Undefined || this.AttemptsLeft <= 0)
            {
                return false;
            }
            if (answerIndex < 0 || answerIndex >= answers.Count())
            {
                return false;
            }
            if (answers[answerIndex].State != CheckingState.Undefined)
            {
                return false;
                // answer already checked
            }

            // With 3 answers, 2 attempts and answer 2 correct: picking 0 leaves 1 attempt, then
            // picking 1 makes the question Unsolved and disables answer 2.
            attemptsLeft--;

            bool result = answerIndex == correctAnswerIndex;
            answers[answerIndex] = new QuestionAnswer(answers[answerIndex].Text, result ? CheckingState.Solved : CheckingState.Unsolved);


            if (result)
            {
                state = CheckingState.Solved;
            }
            else if (attemptsLeft <= 0)
            {
                state = CheckingState.Unsolved;
            }

            if (result || attemptsLeft <= 0)
            {
                for (int i = 0; i < answers.Count; i++)
                {
                    if (answers[i].State == CheckingState.Undefined)
                    {
                        answers[i] = new QuestionAnswer(answers[i].Text, CheckingState.Disabled);
                    }
                }
            }

            EventSender.SendEvent(Checked, this);

            return result;
        }

        /// <summary>
        /// Reports 0 once the question is decided, whatever attempts remained.
        /// </summary>
        private int AttemptsLeft { get { return state == CheckingState.Undefined ? attemptsLeft : 0; } }
    }
}
