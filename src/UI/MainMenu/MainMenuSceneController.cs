/*
 * Controls the main menu scene. On start it binds the view to the shared app model, plays the menu
 * music, points each menu button at a pop-up or scene load, and subscribes to the app's
 * multiplayer-game-created event. OnReleaseResources removes exactly those listeners again.
 * Pending Facebook requests are fetched on start and each time the application resumes; the first
 * request either opens the multiplayer pop-up or fills the one already open. On resume the
 * controller also rejoins the Photon lobby if it has dropped out.
 */
using System.Collections.Generic;
using Assets.Source.SyroLio.FacebookService;
using Assets.Source.RBR.UI.MainMenu.Achievements;
using Assets.Source.RBR.UI.MainMenu.FreeCoins;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Domain;
using RBR.Net;
using RBR.UI.Game;
using RBR.UI.MainMenu.CoinsShop;
using RBR.UI.MainMenu.ExitGame;
using RBR.UI.MainMenu.Leaderboards;
using RBR.UI.MainMenu.Menu.Components;
using RBR.UI.MainMenu.Multiplayer;
using RBR.UI.MainMenu.Profile;
using RBR.UI.MainMenu.Settings;
using RBR.UI.MainMenu.Shop;
using Facebook.Unity;
using UnityEngine;

namespace RBR.UI.MainMenu
{
	[UISceneName("MainMenu")]
	public sealed class MainMenuSceneController : UISceneController
	{
		/// <summary>
		/// Assigned in the inspector. Its Model is set to the shared app model on start, which
		/// drives the coin label, sound flags and achievements badge.
		/// </summary>
		public MainMenuSceneView View;

		/// <summary>
		/// Every listener added here has a matching removal in OnReleaseResources, so any listener
		/// added or removed in one method must be changed in the other as well.
		/// </summary>
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			View.Model = AppController.Instance.Model;
			SoundManager.Instance.PlayMusic(MusicTheme.Menu);
			View.Achievements.onClick.AddListener(OnAchievementsClick);
			View.FreeCoins.onClick.AddListener(OnGetFreeCoinsClick);
			View.Leaderboards.onClick.AddListener(OnLeaderboardsClick);
			View.MultiPlayer.onClick.AddListener(OnMultiPlayerClick);
			View.Profile.onClick.AddListener(OnProfileClick);
			View.Settings.onClick.AddListener(OnSettingsClick);
			View.Shop.onClick.AddListener(OnShopClick);
			View.CoinsShop.onClick.AddListener(OnCoinsShopClick);
			View.SinglePlayer.onClick.AddListener(OnSinglePlayerClick);
			// RBRApp.Instance outlives this scene, so without the unsubscribe in
			// OnReleaseResources the event would keep calling into a released controller.
			RBRApp.Instance.MultiplayerGameCreated += OnMultiplayerGameCreated;
			GetFacebookRequests();
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			View.Achievements.onClick.RemoveListener(OnAchievementsClick);
			View.FreeCoins.onClick.RemoveListener(OnGetFreeCoinsClick);
			View.Leaderboards.onClick.RemoveListener(OnLeaderboardsClick);
			View.MultiPlayer.onClick.RemoveListener(OnMultiPlayerClick);
			View.Profile.onClick.RemoveListener(OnProfileClick);
			View.Settings.onClick.RemoveListener(OnSettingsClick);
			View.Shop.onClick.RemoveListener(OnShopClick);
			View.CoinsShop.onClick.RemoveListener(OnCoinsShopClick);
			View.SinglePlayer.onClick.RemoveListener(OnSinglePlayerClick);
			RBRApp.Instance.MultiplayerGameCreated -= OnMultiplayerGameCreated;
		}

		/// <summary>
		/// Unity passes false when the application resumes. Only then are the requests refreshed
		/// and the lobby connection checked.
		/// </summary>
		private void OnApplicationPause(bool pauseStatus)
		{
			if (!pauseStatus)
			{
				GetFacebookRequests();
				if (!PhotonNetwork.insideLobby)
				{
					Debug.Log("User is not inside Lobby, so it has to be reconnected");
					PhotonNetwork.JoinLobby(RBRApp.Instance.Lobby);
					Debug.Log("PhotonNetwork.insideLobby: " + PhotonNetwork.insideLobby);
				}
			}
		}

		/// <summary>
		/// Nothing is fetched when the user is not logged in to Facebook; otherwise
		/// OnGetFacebookRequests runs as the callback.
		/// </summary>
		private void GetFacebookRequests()
		{
			if (FB.IsLoggedIn)
			{
				FacebookService.Instance.GetFriendRequests(OnGetFacebookRequests);
			}
		}

		/// <summary>
		/// Only the first stored request is acted on. An open multiplayer pop-up is updated in
		/// place; otherwise a new one is opened with the request as its argument, which its OnStart
		/// turns into the accept/decline panel.
		/// </summary>
		private void OnGetFacebookRequests()
		{
			List<FacebookRequestInfo> requests = AppController.Instance.Model.Profile.FacebookRequests;
			if (requests.Count > 0)
			{
				if (View.MultiplayerPopUp.gameObject.activeInHierarchy)
				{
					View.MultiplayerPopUp.SetupFacebookRequest(requests[0]);
				}
				else
				{
					OpenPopUp<MultiplayerPopUpController>(requests[0]);
				}
			}
		}

		private void OnSinglePlayerClick()
		{
			LoadScene<GameSceneController>();
		}

		private void OnMultiPlayerClick()
		{
			OpenPopUp<MultiplayerPopUpController>();
		}

		private void OnProfileClick()
		{
			OpenPopUp<ProfilePopUpController>();
		}

		private void OnGetFreeCoinsClick()
		{
			OpenPopUp<FreeCoinsPopUpController>();
		}

		private void OnSettingsClick()
		{
			OpenPopUp<SettingsPopUpController>();
		}

		private void OnShopClick()
		{
			OpenPopUp<ShopPopUpController>();
		}

		private void OnCoinsShopClick()
		{
			OpenPopUp<CoinsShopPopUpController>();
		}

		private void OnAchievementsClick()
		{
			OpenPopUp<AchievementsPopUpController>();
		}

		private void OnLeaderboardsClick()
		{
			OpenPopUp<LeaderboardsPopUpController>();
		}

		protected override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
			// The exit prompt opens only when Siblings is empty; otherwise the back press is left
			// to the base handling.
			if (Siblings.Count == 0)
			{
				OpenPopUp<ExitGamePopUpController>();
			}
		}

		private void OnMultiplayerGameCreated(string gameName)
		{
			// The argument order must match MultiplayerGameCreatedPopUp.OnStart, which casts
			// args[0] to string and args[1] to MainMenuSceneController.
			OpenPopUp<MultiplayerGameCreatedPopUp>(new object[] {gameName, this});
		}
	}
}
