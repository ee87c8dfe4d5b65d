/*
 * Question contract with answers, an attempt counter and a CheckingState; answers are checked by
 * index or instance, and Checked passes back the question.
 */
using System;
using System.Collections.Generic;

namespace Veltevia.Story.Comprehension
{
    public interface IQuestion
    {
        event Action<IQuestion> Checked;

        string Text { get; }
        IEnumerable<IQuestionAnswer> Answers { get; }

        int AttemptsLeft { get; }
        CheckingState State { get; }

        bool CheckAnswer(int answerIndex);
        bool CheckAnswer(IQuestionAnswer question);
        void Reset();
    }
}
