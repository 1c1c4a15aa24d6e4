/*
 * Wings power-up state: the unit flies forward, invincible, with wings attached to its skeleton
 * according to the wings upgrade level. Each physics step holds the forward speed and stops
 * climbing above CeilingBound, and AddJumpForce gives an upward push. The flight ends when the
 * duration runs out or on an obstacle hit outside the safety window. Ending removes the wings,
 * grants one second of safety, chooses run or fall, and detaches the power-up. The horizontal
 * distance flown is added to the model on release.
 */
using SyroLio.Core;
using RBR.UI.Game.Components;
using RBR.UI.Game.PowerUps;
using UnityEngine;

namespace RBR.UI.Game.Unit.States.PowerUp
{
	public sealed class UnitFlyState : UnitPowerUpState
	{
		#region Vars

		private SFXToken _fly;
		private Vector3 _startFlyPosition;

		#endregion

		#region Mono Methods

		protected override void OnPowerUpBegin ()
		{
			_startFlyPosition = gameObject.transform.position;
			Controller.IsInvincible = true;
			// Opponent avatars stay silent and _fly stays null for them, which the null checks
			// here and on release rely on.
			if (!Controller.IsMultiplayerAvatar)
			{
				_fly = MonoSingleton<SoundManager>.Instance.PlayEffect (SoundEffect.Wings);
			}
			if (_fly != null)
			{
				_fly.Hold ();
			}
			View.UnitAnimation.AnimationState.SetAnimation (0, "fly", true);

			// Level 1 uses the first pair of wing keys, levels 2 and 3 the second pair, and levels
			// 4 and 5 the third.
			var wingsModel = AppController.Instance.Model.PowerUpModelsList.Find (pwrUp => pwrUp.Type == PowerUpType.Wings);

			var wingsLeftKey = View.WingsKeyLeft1;
			var wingsRightKey = View.WingsKeyRight1;

			if (wingsModel.Level == Level.Level2 || wingsModel.Level == Level.Level3)
			{
				wingsLeftKey = View.WingsKeyLeft2;
				wingsRightKey = View.WingsKeyRight2;
			}
			else if (wingsModel.Level == Level.Level4 || wingsModel.Level == Level.Level5)
			{
				wingsLeftKey = View.WingsKeyLeft3;
				wingsRightKey = View.WingsKeyRight3;
			}

			View.UnitAnimation.skeleton.SetAttachment (View.WingsSlotLeft, wingsLeftKey);
			View.UnitAnimation.skeleton.SetAttachment (View.WingsSlotRight, wingsRightKey);
		}

		private void OnTriggerEnter2D (Collider2D collider)
		{
			// An obstacle ends the flight only once the safety window from SetInvincible is over.
			if (collider.gameObject.CompareTag ("Obstacle") && Controller.InvincibleCommand.IsSafeFromObstacleHit == false)
			{
				OnPowerUpFinish ();
			}
		}

		#endregion

		public void AddJumpForce ()
		{
			Controller.View.Rbody.velocity = new Vector2 (Controller.Model.RunSpeed * Controller.Model.SpeedMultiplier, Controller.Model.FlyUpSpeed);
		}

		protected override void OnFixedUpdate ()
		{
			base.OnFixedUpdate ();

			var model = Controller.Model;

			// Above CeilingBound the vertical speed is zeroed, so the unit levels off instead of
			// climbing further.
			Controller.View.Rbody.velocity = new Vector2 (
				model.RunSpeed * model.SpeedMultiplier, 
				transform.position.y > CeilingBound ? 0 : Controller.View.Rbody.velocity.y
			);
		}

		protected override void OnPowerUpFinish ()
		{
			View.UnitAnimation.skeleton.SetAttachment (View.WingsSlotLeft, null);
			View.UnitAnimation.skeleton.SetAttachment (View.WingsSlotRight, null);

			// A dead unit only loses its wings; no safety, state change or detaching happens here.
			if (Controller.StateMachine.State is UnitDeadState)
			{
				return;
			}

			Controller.InvincibleCommand.SetInvincible (1);

			var powerUpQueue = Controller.Model.PowerUpsQueue;

			// With an empty queue, or a magnet or boost next, the unit returns to run or fall by
			// IsGrounded. With any other power-up next, no state is applied here.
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
			// Distance flown is the x gain since begin, truncated; for example, going from 12.7 to
			// 40.2 adds 27.
			Controller.Model.DistanceFly += (int) (gameObject.transform.position.x - _startFlyPosition.x);

			View.UnitAnimation.skeleton.SetAttachment (View.WingsSlotLeft, null);
			View.UnitAnimation.skeleton.SetAttachment (View.WingsSlotRight, null);

			if (_fly != null)
			{
				_fly.Release ();
			}
		}
	}
}
