/*
 * Transition into the crusher or stroller power-up. For _changingTime seconds the unit hangs in
 * place, invincible and with gravity off, while it grows to 1.5 scale or the stroller scales in.
 * The scheduled update then restores gravity and sets the power-up's finish time. It attaches the
 * power-up, then either starts the ride or runs the crusher command and picks run or fall.
 */
using System;
using SyroLio.Core;
using RBR.UI.Game.Components;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.Unit.Commands;
using UnityEngine;

namespace RBR.UI.Game.Unit.States
{
	public sealed class UnitChangingState : UnitState
	{
		#region Vars

		private PowerUpModel _powerUpModel;
		private float _cachedGravityScale;
		/// <summary>
		/// Length of the transition in seconds; it also delays the queued shrink back to normal.
		/// </summary>
		private float _changingTime = 1;

		#endregion

		#region Mono Methods

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			Controller.IsInvincible = true;

			_powerUpModel = (PowerUpModel)args[0];

			View.UnitAnimation.AnimationState.SetAnimation (0, "jump_idle", true);

			// Gravity is cached for OnScheduledUpdate. With gravity off and velocity zeroed each
			// step, the unit stays put during the transition.
			_cachedGravityScale = View.Rbody.gravityScale;
			View.Rbody.gravityScale = 0;

			// Only crusher and stroller schedule the end of this state.
			if (_powerUpModel.Type == PowerUpType.Crusher)
			{
				gameObject.ScaleTo (new Vector3 (1.5f, 1.5f, 1.5f), _changingTime, 0);
				// Queued shrink back to normal after the transition and the crusher duration.
				gameObject.ScaleTo (Vector3.one, 0.5f, _changingTime + _powerUpModel.Duration);

				ScheduleUpdate (_changingTime, false);
			}
			else if (_powerUpModel.Type == PowerUpType.Stroller)
			{
				View.UnitAnimation.AnimationState.AddAnimation (0, "ride", true, 0);

				View.StrollerAnimation.gameObject.SetActive (true);
				View.StrollerAnimation.gameObject.ScaleFrom (Vector3.zero, _changingTime, 0);
				ScheduleUpdate(_changingTime, false);
			}
		}

		protected override void OnFixedUpdate ()
		{
			View.Rbody.velocity = Vector2.zero;
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();

			Controller.IsInvincible = false;
			View.Rbody.gravityScale = _cachedGravityScale;

			// The duration counts from the end of the transition; for example, at time 20 with
			// duration 8 it finishes at 28.
			_powerUpModel.FinishAt = Time.time + _powerUpModel.Duration;
			Controller.AttachPowerUp(_powerUpModel);

			if (_powerUpModel.Type == PowerUpType.Stroller)
			{
				Controller.Ride(_powerUpModel);
			}
			else if (_powerUpModel.Type == PowerUpType.Crusher)
			{
				MonoCommand.ExecuteOn<UnitCrusherCommand> (Controller.gameObject, _powerUpModel);

				if (Controller.IsGrounded) 
				{
					Controller.Run ();
				} 
				else 
				{
					Controller.Fall ();
				}
			}
		}

		#endregion
	}
}
