/*
 * Immutable pair of an answer text and its checking state; Question records a change of state by
 * swapping in a new instance.
 */
namespace Veltevia.Story.Comprehension
{
    public class QuestionAnswer : IQuestionAnswer
    {
        private string text = "---";
        private CheckingState state;

        public QuestionAnswer(string text, CheckingState state)
        {
            this.text = text;
            this.state = state;
        }

        string IQuestionAnswer.Text { get { return text; } }
        CheckingState IQuestionAnswer.State { get { return state; } }
    }
}
