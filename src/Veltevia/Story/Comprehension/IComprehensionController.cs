/*
 * Exposes a set of questions, a way to refresh them, and a Changed notification.
 */
using System;
using System.Collections.Generic;

namespace Veltevia.Story.Comprehension
{
    public interface IComprehensionController
    {
        event Action Changed;
        IEnumerable<IQuestion> Questions { get; }
        void UpdateQuestions();
    }
}
