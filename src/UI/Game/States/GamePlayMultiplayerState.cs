/*
 * Runs the multiplayer race once the countdown ends. On top of the single-player gameplay it sends
 * the local runner's jumps, death and power-ups through RBRApp, and plays the other player's
 * received events on the opponent avatar. Handlers are subscribed in OnStart and removed in
 * OnReleaseResources. Release also reports a death, then closes and leaves the room. The
 * _opponentIsDead flag lets the victory message appear at most once.
 */
using System;
using SyroLio.Core;
using SyroLio.Services;
using RBR.Net;
using RBR.Net.Messages;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.Unit.Commands;
using RBR.UI.Game.Unit.States;
using UnityEngine;

namespace RBR.UI.Game.States
{
	public sealed class GamePlayMultiplayerState : GamePlayState
	{
		/// <summary>
		/// Set by the first opponent death seen while the local runner is alive, so the win is
		/// declared only once.
		/// </summary>
		private bool _opponentIsDead;

		#region Overriden Methods

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			// Cleared before subscribing, because OnOpponentDead declares a win only while this
			// flag is false.
			RBRApp.Instance.IsDead = false;

			View.Unit.Run ();
			// The opponent avatar runs locally; of the other player's actions, only jumps, death
			// and the power-ups filtered below are applied to it.
			View.Opponent.Run ();

			RBRApp.Instance.Dead += OnOpponentDead;
			RBRApp.Instance.Jumped += OnOpponentJump;
			RBRApp.Instance.PowerUpApplied += OnOpponentPowerUpApplied;
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			// Announces the local runner's death whenever the state ends, whatever the reason,
			// before the handlers are removed.
			RBRApp.Instance.Die ();
			RBRApp.Instance.Dead -= OnOpponentDead;
			RBRApp.Instance.Jumped -= OnOpponentJump;
			RBRApp.Instance.PowerUpApplied -= OnOpponentPowerUpApplied;

			// The room is closed to new joiners before it is left.
			PhotonNetwork.room.IsOpen = false;
			PhotonNetwork.LeaveRoom ();
		}

		protected override void OnJump ()
		{
			base.OnJump ();

			// Sends the jump through RBRApp after the local jump has been applied by the base
			// class.
			RBRApp.Instance.Jump ();
		}

		protected override void OnDead ()
		{
			base.OnDead ();

			RBRApp.Instance.Die ();
		}

		protected override void OnPowerUpApplied (PowerUpModel powerUp)
		{
			base.OnPowerUpApplied (powerUp);

			// Only the type and duration are sent, and OnOpponentPowerUpApplied rebuilds a
			// PowerUpModel from just these two fields.
			var message = new PowerUpMessage { Type = powerUp.Type, Duration = powerUp.Duration };
			RBRApp.Instance.ApplyPowerUp (message);
		}

		#endregion

		private void OnOpponentJump ()
		{
			View.Opponent.Jump ();
		}

		private void OnOpponentDead ()
		{
			// A win counts only if the local runner is not dead and no win was declared yet. The
			// avatar is killed and the room closed in every case.
			if (!RBRApp.Instance.IsDead && !_opponentIsDead) 
			{
				Model.MultiplayerGame.IsWinner = true;
				_opponentIsDead = true;
				View.GameplayMessagePopUp.ShowMessage ("You won! Keep running");
			}

			View.Opponent.Die ();
			PhotonNetwork.room.IsOpen = false;
		}

		private void OnOpponentPowerUpApplied (PowerUpMessage message)
		{
			var powerUp = new PowerUpModel { Type = message.Type, Duration = message.Duration };

			// Only the stroller, magnet and forward boost are shown on the opponent avatar, and
			// other received types are dropped.
			if (powerUp.Type == PowerUpType.Stroller || powerUp.Type == PowerUpType.Magnet || powerUp.Type == PowerUpType.ForwardBoost)
			{
				View.Opponent.ApplyPowerUp (powerUp);
			}
		}
	}
}
