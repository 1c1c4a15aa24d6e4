/*
 * Popup controller shown and hidden by activating its object rather than through its own Unity
 * startup. Awake and Start are overridden empty, so startup runs only through Show, which
 * activates the object, takes its arguments from UIManager and calls DoStart. Close raises Closed
 * before OnClose unregisters the controller, removes it from its parent's siblings and deactivates
 * it without destroying it.
 */
using System;

namespace SyroLio.UI
{
    public abstract class UIPopUpController : UIController
    {
        internal UIController Parent;
        public event Action<UIPopUpController> Closed;

        protected UIPopUpController()
        {
        }

        protected override void Awake()
        {
            
        }
        
        protected override void Start()
        {
            
        }

        public void Show()
        {
            gameObject.SetActive(true);
            _args = UIManager.PollArgs(this);
            DoStart();
        }

        public void Close()
        {
            Closed?.Invoke(this);
            OnClose();
        }

        protected virtual void OnClose()
        {
            UIManager.UnregisterController();
            // Parent must be set before Close, since it is dereferenced here.
            Parent.Siblings.Remove(this);
            gameObject.SetActive(false);
        }
    }
}
