/*
 * Minimal command contract with a single parameterless Execute.
 */
namespace Veltevia.UI
{
    public interface ICommand
    {
        void Execute();
    }
}
