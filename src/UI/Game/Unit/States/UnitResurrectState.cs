/*
 * Plays the one-shot resurrection animation while the unit is invincible. After a delay it grants
 * a further timed invincibility, stores where the unit came back, and hands it to the run state.
 */
using UnityEngine;

using RBR.UI.Game.Unit.Commands;
using RBR.UI.Game.Unit.States.PowerUp;


namespace RBR.UI.Game.Unit.States
{
    public sealed class UnitResurrectState : UnitState
    {
        private float _resurrectionTime = 1.5f;

        public UnitResurrectState()
            : base()
        {
        }

        #region UnitState.Base

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            Controller.IsInvincible = true;
            View.UnitAnimation.AnimationState.SetAnimation(0, "ressurection", false);
            // OnScheduledUpdate fires after _resurrectionTime, which is 1.5 s by default.
            ScheduleUpdate(_resurrectionTime, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
           
            // The unit is given a timed invincibility of the same length as the animation, set
            // just as it switches back to running.
            Controller.InvincibleCommand.SetInvincible(_resurrectionTime);
            Controller.Model.LastResurrectPosition = gameObject.transform.position;
            Controller.Run();
        }
        #endregion
    }
}
