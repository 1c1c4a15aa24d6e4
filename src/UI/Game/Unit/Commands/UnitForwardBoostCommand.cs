/*
 * Forward boost power-up: runs at twice the default speed, times the speed multiplier, and makes
 * the unit invincible. On finish it restores the normal speed and clears invincibility.
 */
using SyroLio.Core;
using RBR.UI.Game.Unit.States;
using UnityEngine;

namespace RBR.UI.Game.Unit.Commands
{
	public sealed class UnitForwardBoostCommand : UnitPowerUpState
	{
		#region Mono Methods

		protected override void OnPowerUpBegin ()
		{
			// For example, a default of 5 and a multiplier of 1.2 give 12 instead of 6.
			Controller.Model.RunSpeed = Controller.Model.DefaulRunSpeed * 2 * Controller.Model.SpeedMultiplier;
			Controller.IsInvincible = true;
		}

		protected override void OnPowerUpFinish ()
		{
			Controller.Model.RunSpeed = Controller.Model.DefaulRunSpeed * Controller.Model.SpeedMultiplier;
			Controller.IsInvincible = false;
		}

		protected override void OnFixedUpdate ()
		{
			
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			// Speed is reset again on release, so it returns to normal even when the command ends
			// without OnPowerUpFinish.
			Controller.Model.RunSpeed = Controller.Model.DefaulRunSpeed * Controller.Model.SpeedMultiplier;
		}

		#endregion
	}
}
