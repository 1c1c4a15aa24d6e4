/*
 * Base view whose Start and Update are sealed, so subclasses hook in through OnStart and the
 * OnUpdate it calls; Update runs the scheduled base behaviour's update before that hook.
 */
using SyroLio.Core;

namespace SyroLio.UI
{
    public abstract class UIView : MonoScheduledBehaviour
    {
        protected UIView()
        {
            
        }
        
        protected sealed override void Start()
        {
            OnStart();
        }

        protected sealed override void Update()
        {
            base.Update();
            
            OnUpdate();
        }

        protected virtual void OnStart()
        {
            
        }
    }
}
