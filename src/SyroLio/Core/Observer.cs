/*
 * Called by an Observable's posted notification with the model that changed.
 */
namespace SyroLio.Core
{
    public interface Observer
    {
        void OnObjectChanged(Observable observable);
    }
}
