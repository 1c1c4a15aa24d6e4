/*
 * Stroller power-up state: the unit rides at RideSpeed times the speed multiplier, invincible,
 * with the stroller shown and animated. The ride ends when the duration runs out or on an obstacle
 * hit outside the safety window, which also plays the stroller breaking apart at the unit. Ending
 * hides the stroller and grants one second of safety. It returns to run or fall when the queue is
 * empty or a magnet or boost is next, then detaches the power-up.
 */
using SyroLio.Core;
using RBR.UI.Game.Components;
using UnityEngine;

namespace RBR.UI.Game.Unit.States.PowerUp
{
	public sealed class UnitRideState : UnitPowerUpState
	{
		private SFXToken _ride;

		#region Mono Methods

		protected override void OnPowerUpBegin ()
		{
			Controller.IsInvincible = true;

			View.UnitAnimation.AnimationState.SetAnimation (0, "ride", true);

			View.StrollerAnimation.gameObject.SetActive (true);
			View.StrollerAnimation.AnimationState.SetAnimation (0, "ride", true);
            // Opponent avatars play no sound, which leaves _ride null for the checks below and on
            // release.
            if (!Controller.IsMultiplayerAvatar)
            {
                _ride = MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.Stroller);
            }

			if (_ride != null)
			{
				_ride.Hold ();
			}
		}

		private void OnTriggerEnter2D (Collider2D collider)
		{
			if (collider.gameObject.CompareTag ("Obstacle") && Controller.InvincibleCommand.IsSafeFromObstacleHit == false)
			{
				OnPowerUpFinish ();

				Controller.View.StrollerPieces.SetActive (true);
				Controller.View.StrollerPieces.GetComponent<StrollerPiecesBehaviour> ().AnimateDestruction (Controller.transform.position);
			}
		}

		#endregion

		public void AddJumpForce ()
		{
			// Pushes upward with JumpSpeed while keeping the ride speed forward.
			Controller.View.Rbody.velocity = new Vector2 (Controller.Model.RideSpeed * Controller.Model.SpeedMultiplier, Controller.Model.JumpSpeed);
		}

		protected override void OnFixedUpdate ()
		{
			base.OnFixedUpdate ();

			Controller.View.Rbody.velocity = new Vector2 (Controller.Model.RideSpeed * Controller.Model.SpeedMultiplier, Controller.View.Rbody.velocity.y);
		}

		protected override void OnPowerUpFinish ()
		{
			View.StrollerAnimation.gameObject.SetActive (false);

			// When the unit is dead, only the stroller is hidden.
			if (Controller.StateMachine.State is UnitDeadState)
			{
				return;
			}

			Controller.InvincibleCommand.SetInvincible (1);

			var powerUpQueue = Controller.Model.PowerUpsQueue;

			if (powerUpQueue.Count == 0) 
			{
				if (Controller.IsGrounded) 
				{
					Controller.Run ();
				} 
				else 
				{
					Controller.Fall ();
				}
			} 
			else if (powerUpQueue.Peek ().Type == PowerUpType.Magnet || powerUpQueue.Peek ().Type == PowerUpType.ForwardBoost)
			{
				if (Controller.IsGrounded) 
				{
					Controller.Run ();
				} 
				else 
				{
					Controller.Fall ();
				}
			}

			Controller.DetachPowerUp (PowerUp);
		}

		protected override void OnReleaseResources ()
		{
			// Also hides the stroller and stops the held sound when the state is left without
			// finishing.
			View.StrollerAnimation.gameObject.SetActive (false);

			if (_ride != null)
			{
				_ride.Release ();
			}
		}
	}
}
