/*
 * Shown when a multiplayer match is won: it loops "jump1" and pins the body in place each physics
 * step. It drops to the fall state only when the unit is neither grounded nor touching a platform.
 * While this state is active, UnitController ignores collisions.
 */
using UnityEngine;

using RBR.UI.Game.Unit.Commands;
using RBR.UI.Game.Unit.States.PowerUp;


namespace RBR.UI.Game.Unit.States
{
    public sealed class UnitWinMultiplayerState : UnitState
    {
        public UnitWinMultiplayerState()
            : base()
        {
        }

        #region UnitState.Base

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            View.UnitAnimation.AnimationState.SetAnimation(0, "jump1", true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!Controller.IsGrounded && !Controller.PlatformCollided)
            {
                Controller.Fall();
            }
        }

        protected override void OnFixedUpdate()
        {
            base.OnFixedUpdate();

            // Runs after the base downward force, so the unit holds still and the animation plays
            // on the spot.
            Controller.View.Rbody.velocity = Vector2.zero;
        }
        #endregion
    }
}
