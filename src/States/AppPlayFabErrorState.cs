using SyroLio.Core;

namespace RBR.States
{
    /// <summary>
    /// A PlayFab call of the login failed: logs in again after a short wait.
    /// </summary>
    public sealed class AppPlayFabErrorState : StateCommand
    {
        private const float RETRY_DELAY = 3f;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            ScheduleUpdate(RETRY_DELAY, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppLoginState>();
        }
    }
}
