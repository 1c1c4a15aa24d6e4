/*
 * Gives timed obstacle protection. SetInvincible sets the controller invincible and raises
 * IsSafeFromObstacleHit, and after the given time both are lowered.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Unit.Commands
{
	public sealed class UnitInvincibleCommand : StateCommand
	{
		public bool IsSafeFromObstacleHit;

		#region Vars

		private UnitController _controller;

		#endregion

		#region Mono Methods

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			// The unit controller must be the first argument, because SetInvincible and the update
			// use it.
			_controller = (UnitController) args [0];
		}

		public void SetInvincible (float time)
		{
			_controller.IsInvincible = true;
			IsSafeFromObstacleHit = true;

			ScheduleUpdate (time, false);
		}

		#endregion

		protected override void OnScheduledUpdate ()
		{
			base.OnScheduledUpdate ();

			IsSafeFromObstacleHit = false;
			// The obstacle flag is always cleared, but invincibility stays on while a non-magnet
			// power-up is attached, since those power-up states set it themselves.
			if (_controller.Model.PowerUp == null || _controller.Model.PowerUp.Type == PowerUpType.Magnet)
			{
				_controller.IsInvincible = false;
			}
		}
	}
}
