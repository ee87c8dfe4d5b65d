/*
 * View contract: Show takes optional data, defaulting to null, and Hide.
 */
namespace Veltevia.Ui
{
    public interface IView
    {
        void Show(object data = null);
        void Hide();
    }
}
