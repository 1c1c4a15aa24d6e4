/*
 * Plays the unit's start animation and, after one second, switches the game to GamePlayState.
 */
using SyroLio.Core;
using RBR.UI.Game.States;

namespace RBR.UI.Game.States
{
    public sealed class GamePlayAnimationState : GameState
    {
        protected override void OnStart(object[] args)
        {
            View.Unit.StartAnimation();

            this.ScheduleUpdate(1f, false);
        }

        protected override void OnScheduledUpdate()
        {
            Controller.StateMachine.ApplyState<GamePlayState>();
        }
    }
}
