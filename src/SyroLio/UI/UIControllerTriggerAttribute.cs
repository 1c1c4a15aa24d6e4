/*
 * Attribute base for triggers run when a controller starts: subclasses act in OnControllerStart
 * and call FinishTrigger, which raises Finish with this attribute, or does nothing if no handler
 * is subscribed.
 */
using System;

namespace SyroLio.UI
{
    public abstract class UIControllerTriggerAttribute : Attribute
    {
        public abstract void OnControllerStart(UIController controller);

        protected UIControllerTriggerAttribute()
        {
        }

        public event Action<UIControllerTriggerAttribute> Finish;

        protected void FinishTrigger()
        {
            Finish?.Invoke(this);
        }
    }
}
