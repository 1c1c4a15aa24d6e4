/*
 * Waits for both players before a multiplayer race. It creates and fades in the opponent avatar,
 * starts both animations and shows the waiting text. The owner waits for the opponent's ready
 * signal, then sends its level sequences with a 3-second delay and counts down. The other player
 * sends ready once a second until the start message arrives, then adopts its sequences and counts
 * down the given delay. When the countdown completes, both sides switch to
 * GamePlayMultiplayerState.
 */
using SyroLio.Core;
using RBR.Net;
using RBR.Net.Messages;
using RBR.UI.Game.Commands;
using RBR.UI.Game.Unit.Commands;
using UnityEngine;

namespace RBR.UI.Game.States
{
	public sealed class GameWaitingForOpponentState : GameState
	{
		#region Overriden Methods

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			// The avatar is built from the opponent's equipped body and head types.
			View.Opponent = View.UnitFactory.CreateInstance (View.Model.MultiplayerGame.Opponent.EquippedBodyType, View.Model.MultiplayerGame.Opponent.EquippedHeadType);
			View.Opponent.FadeOut ();
			View.Opponent.IsMultiplayerAvatar = true;

			View.Unit.View.UnitAnimation.AnimationState.TimeScale = 1f;
			View.Opponent.View.UnitAnimation.AnimationState.TimeScale = 1f;

			View.Unit.StartAnimation ();
			View.Opponent.StartAnimation ();

			View.WaitingForOpponentTextGO.SetActive (true);

			if (Model.MultiplayerGame.IsOwner) 
			{
				RBRApp.Instance.OpponentReady += OnOpponentReady;
			} 
			else
			{
				RBRApp.Instance.StartScheduled += OnStartScheduled;

				// Sends ready immediately, then once each second until OnStartScheduled
				// unschedules it.
				OnScheduledUpdate ();
				ScheduleUpdate (1, true);
			}
		}

		private void OnStartScheduled (StartGameMessage message)
		{
			UnscheduleUpdate ();

			// Adopting the owner's sequences makes both players spawn the same sets in the same
			// order.
			Model.PlaneSequence = message.Planes;
			Model.PowerUpSequence = message.PowerUps;
			Model.RocketSequence = message.Rockets;
			Model.TemplateSequence = message.Templates;

			Controller
				.StateMachine
				.Execute<CountDownCommand> (message.Delay)
				.AsyncToken
				.AddResponder (new Responder<StateCommand> (OnCountDownFinished));
			View.WaitingForOpponentTextGO.SetActive (false);
		}

		private void OnCountDownFinished (StateCommand command)
		{
			Controller.StateMachine.ApplyState<GamePlayMultiplayerState> ();
		}

		private void OnOpponentReady ()
		{
			// Only the first ready starts the game; the ready signals resent until the start arrives are ignored.
			RBRApp.Instance.OpponentReady -= OnOpponentReady;

			// The delay sent is the same 3 the owner counts down below, so both countdowns have
			// the same length.
			var message = new StartGameMessage { Delay = 3, Planes = Model.PlaneSequence, PowerUps = Model.PowerUpSequence, Rockets = Model.RocketSequence, Templates = Model.TemplateSequence };
			RBRApp.Instance.Run (message);

			Controller
				.StateMachine
				.Execute<CountDownCommand> (3)
				.AsyncToken
				.AddResponder (new Responder<StateCommand> (OnCountDownFinished));
			View.WaitingForOpponentTextGO.SetActive (false);
		}

		protected override void OnScheduledUpdate ()
		{
			RBRApp.Instance.Ready ();
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			RBRApp.Instance.OpponentReady -= OnOpponentReady;
			RBRApp.Instance.StartScheduled -= OnStartScheduled;
		}

		#endregion
	}
}
