/*
 * Counts down on the view's countdown text, lowering the count on each scheduled update and
 * finishing with success when it reaches zero. The text is hidden on release, so it goes away
 * whether the count ends or the command is replaced.
 */
using RBR.UI.Game.States;

namespace RBR.UI.Game.Commands
{
    /// <summary>
    /// Shows the seconds left (args[0]) once a second and finishes at zero.
    /// </summary>
    public sealed class CountDownCommand : GameState
    {
        private int _secondsLeft;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _secondsLeft = (int)args[0];
            ShowCount();
            ScheduleUpdate(1f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            // Example: with args[0] of 3, the text shows 3, then 2, then 1, and the third update
            // finishes the command.
            _secondsLeft--;
            if (_secondsLeft > 0)
            {
                ShowCount();
            }
            else
            {
                FinishCommand(true);
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.CountDownText.gameObject.SetActive(false);
        }

        private void ShowCount()
        {
            View.CountDownText.gameObject.SetActive(true);
            View.CountDownText.text = _secondsLeft.ToString();
        }
    }
}
