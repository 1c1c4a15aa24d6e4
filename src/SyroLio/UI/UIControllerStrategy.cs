/*
 * Base for behaviours attached to a UI controller: the controller sits in an internal field,
 * Initialize runs the OnInitialize hook, and TriggerSuppressed defaults to false.
 */
namespace SyroLio.UI
{
    public abstract class UIControllerStrategy
    {
        internal UIController _controller;

        protected UIControllerStrategy()
        {
        }

        internal void Initialize()
        {
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        public virtual bool TriggerSuppressed => false;
    }
}
