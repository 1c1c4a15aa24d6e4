/*
 * Base for timed power-up states. It takes the PowerUpModel from the first argument, schedules the
 * end after its duration, and then calls OnPowerUpBegin. At the end it calls OnPowerUpFinish and
 * finishes the command, and on release it detaches the power-up.
 */
using SyroLio.Core;
using RBR.UI.Game.PowerUps;
using UnityEngine;

namespace RBR.UI.Game.Unit.States
{
	public abstract class UnitPowerUpState : UnitState
	{
		#region Vars

		protected PowerUpModel PowerUp;

		#endregion

		#region Mono Methods

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			PowerUp = (PowerUpModel)args[0];

			ScheduleUpdate (PowerUp.Duration, true);
			OnPowerUpBegin ();
		}

		protected abstract void OnPowerUpBegin ();

		protected override void OnScheduledUpdate ()
		{
			base.OnScheduledUpdate ();

			OnPowerUpFinish ();

			FinishCommand (true);
		}

		protected abstract void OnPowerUpFinish ();

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			Controller.DetachPowerUp (PowerUp);
		}

		#endregion
	}
}
