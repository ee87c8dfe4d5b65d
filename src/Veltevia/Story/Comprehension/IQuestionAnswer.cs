/*
 * Read-only answer: its text and its own CheckingState.
 */
namespace Veltevia.Story.Comprehension
{
    public interface IQuestionAnswer
    {
        string Text { get; }
        CheckingState State { get; }
    }
}
