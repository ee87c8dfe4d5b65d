/*
 * Four checking states for questions and answers, with Undefined as the default zero value.
 */
namespace Veltevia.Story.Comprehension
{
    public enum CheckingState
    {
        Undefined,
        Unsolved,
        Solved,
        Disabled
    }
}
