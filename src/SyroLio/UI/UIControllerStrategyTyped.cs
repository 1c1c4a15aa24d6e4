/*
 * Gives strategies a typed view of their controller: the setter stores into the shared base field,
 * and the getter casts it to T, which throws if the field holds another controller type.
 */
namespace SyroLio.UI
{
    public abstract class UIControllerStrategyTyped<T> : UIControllerStrategy where T : UIController
    {
        protected UIControllerStrategyTyped()
        {
        }
        
        public T Controller
        {
            get { return (T) _controller; }
            set { _controller = value; }
        }
    }
}
