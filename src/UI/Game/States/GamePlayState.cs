/*
 * Drives a running game. It starts the camera follow, parallax, tile, day-night and decoration
 * commands, wires the runner's events to score and HUD updates, and then polls every 0.1 s. Each
 * poll copies the runner's distances and jumps into the game model unless the runner is dead. It
 * spawns the next screen set when the runner is in a set other than the last spawned one. Spawning
 * reads four per-set sequences, where 0 means none and n picks entry n - 1. Subclasses hook in
 * through the virtual OnJump, OnDead and OnPowerUpApplied.
 */
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI.Commands;
using RBR.UI.Game;
using RBR.UI.Game.Commands;
using RBR.UI.Game.Commands.Decorations;
using RBR.UI.Game.Components;
using RBR.UI.Game.GameOver;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.Unit.States;
using RBR.UI.Game.Unit.States.PowerUp;
using UnityEngine;

namespace RBR.UI.Game.States
{
	public class GamePlayState : GameState
	{
		#region Mono Methods

		protected override void OnStart (params object[] args)
		{
			Controller.StateMachine.Execute<SmoothFollowCommand> (Camera.main.transform, View.Unit.transform);
			Controller.StateMachine.Execute<ParallaxCommand> ();
			Controller.StateMachine.Execute<TileReplicatorCommand> ();
			Controller.StateMachine.Execute<DayNightCycleCommand> (View.GameLight);

			Controller.StateMachine.Execute<FrontDecorationSpawnCommand> ();
			Controller.StateMachine.Execute<GroundDecorationSpawnCommand> ();
			Controller.StateMachine.Execute<HillsFrontDecorationSpawnCommand> ();
			Controller.StateMachine.Execute<HillsBackDecorationSpawnCommand> ();

			// Every handler attached here is detached in OnReleaseResources, so keep the two lists
			// in step.
			View.Unit.Dead += OnDead;
			View.Unit.Collect += OnCollect;
			View.Unit.PowerUpApplied += OnPowerUpApplied;
			View.Unit.PowerUpAttached += OnPowerUpAttached;
			View.Unit.PowerUpDetached += OnPowerUpDetached;
			View.Unit.PowerUpQueueUpdated += OnPowerUpQueueUpdated;

			Controller.Jump += OnJump;

			View.Unit.Run ();

			//Пошло обновление модели и проверки спавна
			ScheduleUpdate (.1f, true);
		}

		protected override void OnScheduledUpdate ()
		{
			base.OnScheduledUpdate ();

			// Once the runner is dead, its stats stop being copied, and the model keeps the values
			// from the last live poll.
			if (View.Unit.StateMachine.State is UnitDeadState == false)
			{
				UpdateModel ();
			}

			// Index of the screen set the runner is in, e.g. x = 250 with Threshold 100 gives set
			// 2; the level repeats after LevelLength sets, as the spawned index does.
			var unitSetPos = (int)(View.Unit.transform.position.x / Model.Threshold) % Model.LevelLength;

			// Only one set is spawned per poll. For example, a runner in set 3 with index 2 spawns
			// set 3, and the next poll finds them equal and does nothing.
			if (unitSetPos != Model.CurrentSpawnedSetIndex)
			{
				SpawnNewScreenSet ();
			}
		}

		#endregion

		/// <summary>
		/// Copies the runner's stats into the game model and raises its change notification. The
		/// opponent's distance is copied only when MultiplayerGame is set, which is when the
		/// waiting state has created View.Opponent.
		/// </summary>
		private void UpdateModel ()
		{
			Model.DistanceTravelled = View.Unit.Model.DistanceTravelled;
			Model.DistanceRun = View.Unit.Model.DistanceTravelled;
			Model.DistanceFly = View.Unit.Model.DistanceFly;
			Model.Jumps = View.Unit.Model.JumpsCount;

			if (Model.MultiplayerGame != null)
			{
				Model.DistanceTravelledOpponent = View.Opponent.Model.DistanceTravelled;
			}

			Model.SetChanged ();
		}

		private void SpawnNewScreenSet ()
		{
			// Spawns one set ahead; reaching LevelLength wraps to 0, so the sequences need
			// LevelLength entries.
			Model.CurrentSpawnedSetIndex++;

			if (Model.CurrentSpawnedSetIndex >= Model.LevelLength)
			{
				Model.CurrentSpawnedSetIndex = 0;
			}

			// The template for the new index always spawns. The power-up, plane and rocket
			// sequences below are 1-based, with 0 meaning nothing for this set.
			Controller.StateMachine.Execute<TemplateSpawnCommand> (Model.TemplateSequence [Model.CurrentSpawnedSetIndex]);

			//Если нужно спавнить Powerup
			var powerUpIndex = Model.PowerUpSequence [Model.CurrentSpawnedSetIndex];
			if (powerUpIndex > 0)
			{
				// For example, a sequence value of 2 spawns View.PowerUps[1].
				var powerUp = View.PowerUps [powerUpIndex - 1];
				Controller.StateMachine.Execute<PowerUpsSpawnCommand> (powerUp);
			}

			var planeIndex = Model.PlaneSequence [Model.CurrentSpawnedSetIndex];
			if (planeIndex > 0)
			{
				// Plane and rocket commands get the 0-based index itself rather than an object.
				Controller.StateMachine.Execute<PlaneSpawnCommand> (planeIndex - 1);
			}

			var rocketIndex = Model.RocketSequence [Model.CurrentSpawnedSetIndex];
			if (rocketIndex > 0)
			{
				Controller.StateMachine.Execute<RocketSpawnCommand> (rocketIndex - 1);
			}
		}

		/// <summary>
		/// Unity calls this when focus changes. In a multiplayer game, losing focus with no
		/// game-over popup showing ends the run as a death instead of pausing. In single player it
		/// pauses, unless the game-over or pause popup is already open.
		/// </summary>
		private void OnApplicationFocus (bool hasFocus)
		{
			if (!hasFocus)
			{
				if (Model.MultiplayerGame != null && !View.GameOverPopUp.gameObject.activeInHierarchy)
				{
					// OnDead is called directly, and then the runner is forced into its dead
					// state.
					OnDead ();
					View.Unit.StateMachine.ApplyState<UnitDeadState> ();
				}
				else if (!View.GameOverPopUp.gameObject.activeInHierarchy && !View.PausePopUp.gameObject.activeInHierarchy)
				{
					Controller.OnPause ();
				}
			}
		}

		#region Events

		protected virtual void OnJump ()
		{
			View.Unit.Jump ();
		}

		protected virtual void OnDead ()
		{
			// While planes are active, a death uses up one dodge before the game-over popup is
			// opened with the controller.
			if (Controller.IsPlanesActive)
			{
				Controller.Model.Dodges--;
				Controller.Model.SetChanged ();
			}

			Controller.OpenPopUp<GameOverPopUpController> (Controller);
		}

		/// <summary>
		/// Empty here; GamePlayMultiplayerState overrides it to send the power-up to the other
		/// player.
		/// </summary>
		protected virtual void OnPowerUpApplied (PowerUpModel powerUp)
		{
		}

		private void OnPowerUpAttached (PowerUpModel powerUp)
		{
			// Forward boost is also reported to the controller, and OnPowerUpDetached undoes that.
			// The HUD image switches to the attached type.
			if (powerUp.Type == PowerUpType.ForwardBoost)
			{
				Controller.ForwardBoostAttached (true);
			}

			View.PowerUpProgress.PowerUpImage.sprite = View.PowerUpFactory.GetPowerUpSprite (powerUp.Type);

			Model.SetChanged ();
		}

		private void OnPowerUpDetached (PowerUpModel powerUp)
		{
			if (powerUp.Type == PowerUpType.ForwardBoost)
			{
				Controller.ForwardBoostAttached (false);
			}

			Model.SetChanged ();
		}

		private void OnPowerUpQueueUpdated ()
		{
			// Pushes one sprite per queued power-up. An empty queue still pushes an empty list, so
			// the displayed queue is cleared.
			if (Model.Unit.PowerUpsQueue.Count > 0)
			{
				var list = new List<Sprite> ();
				foreach (var powerUpModel in Model.Unit.PowerUpsQueue.ToArray ())
				{
					list.Add (View.PowerUpFactory.GetPowerUpSprite (powerUpModel.Type));
				}

				View.PowerUpsQueue.UpdateQueue (list);
			}
			else 
			{
				View.PowerUpsQueue.UpdateQueue (new List<Sprite> ());
			}

			Model.SetChanged ();
		}

		private void OnCollect (CoinBehaviour coinBehaviour, Vector2 position)
		{
			// Shrinks the coin to zero scale at once (time 0) instead of removing it, then counts
			// it and plays the collect effect at the hit position.
			iTween.ScaleTo (coinBehaviour.gameObject, Vector3.zero, 0);
			Model.Coins++;
			Model.SetChanged ();
			View.CollectCoin (position);
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			// Takes a final snapshot without the dead check, so the model holds the runner's last
			// values even after polling stopped copying them.
			UpdateModel ();

			Controller.Jump -= OnJump;

			View.Unit.Dead -= OnDead;
			View.Unit.Collect -= OnCollect;
			View.Unit.PowerUpApplied -= OnPowerUpApplied;
			View.Unit.PowerUpAttached -= OnPowerUpAttached;
			View.Unit.PowerUpDetached -= OnPowerUpDetached;
			View.Unit.PowerUpQueueUpdated -= OnPowerUpQueueUpdated;
		}

		#endregion
	}
}
