using SyroLio.Core;
using SyroLio.UI;

namespace SyroLio.Commands
{
    /// <summary>One opening of a pop-up; its token completes when the pop-up closes.</summary>
    public sealed class PopUpOpenCommand
    {
        public AsyncToken<PopUpOpenCommand> AsyncToken { get; } = new AsyncToken<PopUpOpenCommand>();

        internal PopUpOpenCommand(UIPopUpController popUp)
        {
            popUp.Closed += OnClosed;
        }

        private void OnClosed(UIPopUpController popUp)
        {
            popUp.Closed -= OnClosed;
            AsyncToken.Complete(this, true);
        }
    }
}
