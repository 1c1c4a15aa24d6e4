/*
 * Magnet power-up: on begin it shows the unit's coin magnet and makes it follow the unit for the
 * power-up's duration, and on finish it hides it. UnitPowerUpState drives the timing.
 */
using SyroLio.Core;
using RBR.UI.Game.Components;
using RBR.UI.Game.Unit.States;
using UnityEngine;

namespace RBR.UI.Game.Unit.Commands
{
	public sealed class UnitCoinMagnetCommand : UnitPowerUpState
	{
		#region Mono Methods

		protected override void OnPowerUpBegin ()
		{
			View.CoinMagnet.SetActive (true);
			View.CoinMagnet.GetComponent<CoinMagnetBehaviour> ().FollowUnit (gameObject.transform, PowerUp.Duration);
		}

		protected override void OnPowerUpFinish ()
		{
			View.CoinMagnet.SetActive (false);
		}

		protected override void OnFixedUpdate ()
		{
		}

		#endregion
	}
}
