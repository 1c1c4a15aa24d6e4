/*
 * Runs the game-over pop-up as a chain of panels, one active at a time. In single-player the chain
 * is continue run, then double coins, then missions, then end-game buttons. In multiplayer it
 * starts at double coins and, once missions are closed, goes back to the menu. Button listeners
 * are added in OnStart and removed in OnClose. Rewarded-video handlers subscribe to the ad service
 * just before the ad is shown and unsubscribe in their result callback, so each result is handled
 * once.
 */
using Assets.Source.SyroLio.AdsService;
using Assets.Source.SyroLio.FacebookService;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Net;
using RBR.UI.ResourceManagement;
using RBR.UI.Game.States;
using RBR.UI.Game.Unit;
using RBR.UI.Game.GameOver.Components;
using UnityEngine;
using UnityEngine.Advertisements;


namespace RBR.UI.Game.GameOver
{
	public sealed class GameOverPopUpController : UIPopUpController
	{
		[SerializeField] private GameOverPopUpView _view;

		private GameSceneController _sceneController;
		private GameOverComponent _currentComponent;
		
		/// <summary>
		/// This is set when the continue video finishes. The next Cancel press, now labelled OK,
		/// then resurrects the unit instead of moving on.
		/// </summary>
		public bool ContinueRunning;
		
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			_sceneController = (GameSceneController) args[0];

			_view.ContinueRunComponent.UseHeartButton.onClick.AddListener(OnUseHeartClicked);
			_view.ContinueRunComponent.BuyHeartButton.onClick.AddListener(OnBuyHeartClicked);
			_view.ContinueRunComponent.WatchVideoButton.onClick.AddListener(OnWatchVideoContinueRunClicked);
			_view.ContinueRunComponent.CancelButton.onClick.AddListener(OnCancelContinueRunClicked);

			_view.DoubleCoinsComponent.WatchVideoButton.onClick.AddListener(OnWatchVideoDoubleCoinsClicked);
			_view.DoubleCoinsComponent.CancelButton.onClick.AddListener(OnCanceDoubleCoinsClicked);

			_view.MissionStatusComponent.CloseButton.onClick.AddListener(OnCloseMissionStatus);
			
			_view.EndGameButtonsComponent.PlayAgainButton.onClick.AddListener(OnPlayAgainClicked);
			_view.EndGameButtonsComponent.BackToMenuButton.onClick.AddListener(OnBackToMenuClicked);
			_view.EndGameButtonsComponent.FacebookShareButton.onClick.AddListener(OnFacebookShareClick);
			
			// An open pause pop-up is closed so it doesn't stay up under the game-over pop-up.
			if (_sceneController.View.PausePopUp.gameObject.activeInHierarchy)
			{
				_sceneController.View.PausePopUp.Close();
			}

			// Multiplayer offers no continue, so it starts at the double-coins panel.
			if (_sceneController.Model.MultiplayerGame != null)
			{
				ShowComponent(_view.DoubleCoinsComponent);
				_currentComponent.OnShowComponent(_sceneController);
			}
			else
			{
				ShowComponent(_view.ContinueRunComponent);
				// The continue panel casts its argument to string, so it must be the distance as
				// text.
				_currentComponent.OnShowComponent(_sceneController.Model.DistanceTravelled.ToString());
			}
		}

		protected override void OnClose()
		{
			base.OnClose();

			_view.ContinueRunComponent.UseHeartButton.onClick.RemoveListener(OnUseHeartClicked);
			_view.ContinueRunComponent.BuyHeartButton.onClick.RemoveListener(OnBuyHeartClicked);
			_view.ContinueRunComponent.WatchVideoButton.onClick.RemoveListener(OnWatchVideoContinueRunClicked);
			_view.ContinueRunComponent.CancelButton.onClick.RemoveListener(OnCancelContinueRunClicked);

			_view.DoubleCoinsComponent.WatchVideoButton.onClick.RemoveListener(OnWatchVideoDoubleCoinsClicked);
			_view.DoubleCoinsComponent.CancelButton.onClick.RemoveListener(OnCanceDoubleCoinsClicked);
			
			_view.MissionStatusComponent.CloseButton.onClick.RemoveListener(OnCloseMissionStatus);
			
			_view.EndGameButtonsComponent.PlayAgainButton.onClick.RemoveListener(OnPlayAgainClicked);
			_view.EndGameButtonsComponent.BackToMenuButton.onClick.RemoveListener(OnBackToMenuClicked);
			_view.EndGameButtonsComponent.FacebookShareButton.onClick.RemoveListener(OnFacebookShareClick);
		}

		private void ShowComponent(GameOverComponent component)
		{
			// _currentComponent is null only on the first call.
			if (_currentComponent != null)
				_currentComponent.gameObject.SetActive(false);
			
			component.gameObject.SetActive(true);
			_currentComponent = component;
		}

		private void ShowMissions()
		{
			var missions = _sceneController.View.MissionsController;
			missions.SetupFinalValues();
			ShowComponent(_view.MissionStatusComponent);
			_currentComponent.OnShowComponent(missions);

			var info = _sceneController.Model.MultiplayerGame;
			_view.MissionStatusComponent.WinnerText.gameObject.SetActive(info != null);
			_view.MissionStatusComponent.Animate(info != null && info.IsWinner);
			if(info != null)
				_view.MissionStatusComponent.WinnerText.text = info.IsWinner ? "You won!" : "You loose!";
		}

		private void OnUseHeartClicked()
		{
			// Marks the free heart as spent, so the continue panel shows the buy button the next
			// time it is shown.
			_view.ContinueRunComponent.FreeHeartUsed = true;
			_sceneController.View.Unit.Resurrect();
			Close();
		}

		private void OnBuyHeartClicked()
		{
			// The count goes up before the charge, so the amount matches the cost that was shown.
			// With cost 100 and no earlier purchase, HeartUsedTimes becomes 1 and 100 coins are
			// deducted.
			_view.ContinueRunComponent.HeartUsedTimes++;
			MonoSingleton<RBRWebServerGateway>.Instance.UpdatePlayerCoins(-_view.ContinueRunComponent.HeartCostInCoins 
				* _view.ContinueRunComponent.HeartUsedTimes, false);
			
			_sceneController.View.Unit.Resurrect();
			Close();
		}
				
		private void OnWatchVideoContinueRunClicked()
		{
			// The handler subscribes before the ad starts so the result isn't missed;
			// OnContinuePlayAdResult removes it again.
			MonoSingleton<UnityAdsService>.Instance.AdShowResult += OnContinuePlayAdResult;
			MonoSingleton<UnityAdsService>.Instance.ShowRewardedVideoAd();
		}

		private void OnContinuePlayAdResult(ShowResult result)
		{
			MonoSingleton<UnityAdsService>.Instance.AdShowResult -= OnContinuePlayAdResult;
			_currentComponent.ShowVideoAdFeedback(result);
			// Only a finished video arms ContinueRunning. The run resumes when the player presses
			// the relabelled Cancel, not here.
			ContinueRunning = result == ShowResult.Finished;
			_view.ContinueRunComponent.VideoAdWatched = result == ShowResult.Finished;
		}
		
		private void OnCancelContinueRunClicked()
		{
			if (ContinueRunning)
			{
				// Only this video path sets IsResurrected; the heart paths resurrect without
				// setting it.
				_view.ContinueRunComponent.VideoAdWatched = true;
				_sceneController.Model.IsResurrected = true;
				_sceneController.View.Unit.Resurrect();
				ContinueRunning = false;
				Close();
				return;
			}

			// Declining to continue moves on to the double-coins offer.
			ShowComponent(_view.DoubleCoinsComponent);
			_currentComponent.OnShowComponent(_sceneController);
		}

		private void OnWatchVideoDoubleCoinsClicked()
		{
			MonoSingleton<UnityAdsService>.Instance.AdShowResult += OnDoubleCoinsAdResult;
			MonoSingleton<UnityAdsService>.Instance.ShowRewardedVideoAd();
		}

		private void OnDoubleCoinsAdResult(ShowResult result)
		{
			MonoSingleton<UnityAdsService>.Instance.AdShowResult -= OnDoubleCoinsAdResult;
			_currentComponent.ShowVideoAdFeedback(result);
		}
		
		private void OnCanceDoubleCoinsClicked()
		{
			ShowMissions();
		}

		private void OnCloseMissionStatus()
		{
			if(_sceneController.Model.MultiplayerGame == null)
				ShowComponent(_view.EndGameButtonsComponent);
			else
				OnBackToMenuClicked();
		}
		
		private void OnPlayAgainClicked()
		{
			// Play again and back to menu both apply GameOverState and differ only in the flag
			// passed.
			_sceneController.StateMachine.ApplyState<GameOverState>(true);
			Close();
		}

		private void OnBackToMenuClicked()
		{
			_sceneController.StateMachine.ApplyState<GameOverState>(false);
			Close();

			// In multiplayer, the Photon room is left after closing if the player is still in one.
			if (_sceneController.Model.MultiplayerGame != null && PhotonNetwork.inRoom)
			{
				PhotonNetwork.LeaveRoom(true);
			}
		}

		private void OnFacebookShareClick()
		{
			if (MonoSingleton<AppController>.Instance.Model.Profile.IsLoggedInWithFacebook)
			{
				MonoSingleton<FacebookService>.Instance.ShareOnFacebook(_sceneController.Model.DistanceTravelled.ToString());
			}
			else
			{
				// When not logged in, a login runs first, and its callback shares whatever the
				// login result was.
				MonoSingleton<FacebookService>.Instance.LogInFacebook(OnFacebookLoggedIn);
			}
				
		}

		private void OnFacebookLoggedIn(bool isLoggedIn)
		{
			MonoSingleton<FacebookService>.Instance.ShareOnFacebook(_sceneController.Model.DistanceTravelled.ToString());
		}
	}
}
