/*
 * Scene-based popup that closes itself through UIManager and exposes a Result, which is an empty
 * string unless overridden.
 */
namespace SyroLio.UI
{
    public abstract class UIPopUpSceneController : UISceneController
    {
        public virtual void OnClose()
        {
            UIManager.ClosePopUp(this);
        }

        public virtual object Result => string.Empty;
    }
}
