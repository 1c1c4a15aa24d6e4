/*
 * Crusher power-up: sets the unit invincible and a crusher for the duration, and clears both flags
 * on finish. On release it snaps the unit back to normal scale, undoing the 1.5 growth from
 * UnitChangingState.
 */
using SyroLio.Core;
using RBR.UI.Game.Unit.States;
using UnityEngine;

namespace RBR.UI.Game.Unit.Commands
{
	public sealed class UnitCrusherCommand : UnitPowerUpState
	{
		#region Mono Methods

		protected override void OnPowerUpBegin ()
		{
			Controller.IsInvincible = true;
			Controller.IsCrusher = true;
		}

		protected override void OnPowerUpFinish ()
		{
			Controller.IsInvincible = false;
			Controller.IsCrusher = false;
		}

		protected override void OnFixedUpdate ()
		{
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			gameObject.ScaleTo (Vector3.one, 0, 0);
		}

		#endregion
	}
}
