/*
 * The running state records where the run began and plays the looping run animation at 1.75x speed
 * with both wing attachments cleared. For the local player only, it holds a run sound. Each frame
 * it switches to falling when the unit is not grounded, and each physics step it sets a purely
 * horizontal velocity. On release it adds the horizontal distance covered to DistanceRun and
 * releases the sound.
 */
using SyroLio.Core;

using UnityEngine;


namespace RBR.UI.Game.Unit.States
{
    public sealed class UnitRunState : UnitState
    {
        private SFXToken _run;
        private Vector3 _startRunPosition;

        public UnitRunState()
            : base()
        {
        }

        #region UnitState.Abstract

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            _startRunPosition = gameObject.transform.position;

            View.UnitAnimation.AnimationState.SetAnimation(0, "run", true);
            View.UnitAnimation.AnimationState.TimeScale = 1.75f;
            View.UnitAnimation.skeleton.SetAttachment(View.WingsSlotLeft, null);
            View.UnitAnimation.skeleton.SetAttachment(View.WingsSlotRight, null);

            // Multiplayer avatars play no sound, so for them _run stays null and the check below
            // skips Hold.
            if (!Controller.IsMultiplayerAvatar)
            {
                _run = MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.Run);
            }

            if (_run != null)
            {
                _run.Hold();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!Controller.IsGrounded)
            {
                Controller.Fall();
            }
        }

        protected override void OnFixedUpdate()
        {
            base.OnFixedUpdate();

            // The y component is set to 0 each step, so vertical motion is cancelled while
            // running. Example: RunSpeed 40 with a SpeedMultiplier of 1.25 gives 50 units/s to the
            // right.
            Controller.View.Rbody.velocity = new Vector2(Controller.Model.RunSpeed * Controller.Model.SpeedMultiplier, 0);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // Truncated to an int. Example: a start x of 10.2 and an end x of 55.9 adds 45.
            Controller.Model.DistanceRun += (int)(gameObject.transform.position.x - _startRunPosition.x);

            if(_run != null)
            {
                _run.Release();
            }
        }
        #endregion
    }
}
