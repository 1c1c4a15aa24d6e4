/*
 * Runs the multiplayer pop-up by switching between panels with ShowComponent, one visible at a
 * time. Start arguments select the first state: none shows the random/invite choice, a Facebook
 * request shows accept/decline, and a game name joins that room. Each network step stores a
 * StateCommand in _joinCommand; its responder loads the game scene on success or runs a fault
 * handler that picks the next panel. A scheduled update acts as the wait timeout. Closing removes
 * the listeners, cancels the timeout, finishes any pending command with a fault and leaves the
 * Photon room.
 */
using Facebook.Unity;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Domain;
using RBR.Net;
using RBR.Net.Commands;
using RBR.UI.Game;
using RBR.UI.MainMenu.Multiplayer.Components;
using Assets.Source.SyroLio.FacebookService;

namespace RBR.UI.MainMenu.Multiplayer
{
	public sealed class MultiplayerPopUpController : UIPopUpController
	{
		public MultiplayerPopUpView View;
		private FacebookRequestInfo _lastFacebookRequest;
		/// <summary>
		/// Passed to ScheduleUpdate as the wait before OnScheduledUpdate reports that no opponent
		/// was found.
		/// </summary>
		private int _waitingTime = 60;
		/// <summary>
		/// Holds the latest network command; each new join, create or switch overwrites it.
		/// </summary>
		private StateCommand _joinCommand;
		private MultiplayerPopUpComponent _currentComponent;
		/// <summary>
		/// Set when a challenge is accepted while already in a room, so that OnJoinFault switches
		/// to the invited room instead of reporting failure.
		/// </summary>
		private bool _needToSwitchRooms;

		/// <summary>
		/// Each listener added here is removed in OnClose, so changes must be made in both places.
		/// </summary>
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			View.CancelComponent.Cancel.onClick.AddListener(Close);
			View.RandomOrInviteComponent.InviteFriend.onClick.AddListener(OnInviteFriendsClicked);
			View.RandomOrInviteComponent.RandomPlayer.onClick.AddListener(OnSearchRandomClicked);
			View.RandomOrInviteComponent.Close.onClick.AddListener(Close);
			View.AcceptOrDeclineComponent.Accept.onClick.AddListener(OnAcceptChallengeClicked);
			View.AcceptOrDeclineComponent.Decline.onClick.AddListener(OnDeclineChallengeClicked);
			View.AcceptOrDeclineComponent.Close.onClick.AddListener(Close);
			View.GameUnavailableComponent.NewGame.onClick.AddListener(OnSearchRandomClicked);
			View.GameUnavailableComponent.Later.onClick.AddListener(Close);
			// A FacebookRequestInfo argument opens the accept/decline panel. A game name, from the
			// game-created banner, joins that game.
			if (args.Length > 0)
			{
				// The as cast yields null for any non-request, so control falls through to the
				// string check; an argument of any other type shows no panel.
				FacebookRequestInfo request = args[0] as FacebookRequestInfo;
				if (request != null)
				{
					SetupFacebookRequest(request);
				}
				else if (args[0] is string)
				{
					// A named join routes its faults to OnJoinToNamedRoomFault, which shows the
					// game-unavailable panel.
					_joinCommand = RBRApp.Instance.JoinRoomByName((string) args[0]);
					_joinCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnJoinSuccess, OnJoinToNamedRoomFault));
					ShowComponent(View.CancelComponent, "Please wait for opponent to join your run");
				}
			}
			else
			{
				ShowComponent(View.RandomOrInviteComponent, "You can invite friend to join your run or search for random opponent");
			}
		}

		protected override void OnClose()
		{
			base.OnClose();
			View.CancelComponent.Cancel.onClick.RemoveListener(Close);
			View.RandomOrInviteComponent.InviteFriend.onClick.RemoveListener(OnInviteFriendsClicked);
			View.RandomOrInviteComponent.RandomPlayer.onClick.RemoveListener(OnSearchRandomClicked);
			View.RandomOrInviteComponent.Close.onClick.RemoveListener(Close);
			View.AcceptOrDeclineComponent.Accept.onClick.RemoveListener(OnAcceptChallengeClicked);
			View.AcceptOrDeclineComponent.Decline.onClick.RemoveListener(OnDeclineChallengeClicked);
			View.AcceptOrDeclineComponent.Close.onClick.RemoveListener(Close);
			View.GameUnavailableComponent.NewGame.onClick.RemoveListener(OnSearchRandomClicked);
			View.GameUnavailableComponent.Later.onClick.RemoveListener(Close);
			// The timeout is cancelled here so that OnScheduledUpdate cannot show a panel on a
			// closed pop-up.
			UnscheduleUpdate();
			if (_joinCommand != null)
			{
				_joinCommand.FinishCommandWithFault();
			}

			if (PhotonNetwork.inRoom)
			{
				PhotonNetwork.LeaveRoom();
			}
		}

		/// <summary>
		/// Clearing the stored requests stops the main menu from reopening the pop-up for the same
		/// invitation. When already in a room, the pending command is faulted; the room switch
		/// happens only if that command's fault responder is OnJoinFault, which holds for commands
		/// from InviteFriends or OnSearchRandomClicked.
		/// </summary>
		private void OnAcceptChallengeClicked()
		{
			AppController.Instance.Model.Profile.FacebookRequests.Clear();
			if (PhotonNetwork.inRoom)
			{
				_needToSwitchRooms = true;
				_joinCommand.FinishCommandWithFault();
			}
			else
			{
				// The room name comes from the request stored by SetupFacebookRequest.
				_joinCommand = RBRApp.Instance.JoinRoomByName(_lastFacebookRequest.Data);
				_joinCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnJoinSuccess, OnJoinToNamedRoomFault));
			}
		}

		private void OnDeclineChallengeClicked()
		{
			AppController.Instance.Model.Profile.FacebookRequests.Clear();
			Close();
		}

		/// <summary>
		/// Without a Facebook login, logging in comes first, and InviteFriends runs only when the
		/// login callback reports success.
		/// </summary>
		private void OnInviteFriendsClicked()
		{
			if (AppController.Instance.Model.Profile.IsLoggedInWithFacebook)
			{
				InviteFriends();
			}
			else
			{
				FacebookService.Instance.LogInFacebook(OnFacebookLoggedIn);
			}
		}

		private void OnFacebookLoggedIn(bool isLoggedIn)
		{
			if (isLoggedIn)
			{
				InviteFriends();
			}
		}

		/// <summary>
		/// A room the player is already in is reused for the invite. Otherwise a room is created,
		/// and OnPrivateRoomCreated runs once it has a name.
		/// </summary>
		private void InviteFriends()
		{
			if (PhotonNetwork.inRoom)
			{
				OnPrivateRoomCreated(PhotonNetwork.room.Name);
			}
			else
			{
				_joinCommand = RBRApp.Instance.CreateRoom(OnPrivateRoomCreated);
				_joinCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnJoinSuccess, OnJoinFault));
			}
		}

		private void OnPrivateRoomCreated(string roomName)
		{
			FacebookService.Instance.InviteFriendToRoom(roomName, FriendsInvited);
		}

		/// <summary>
		/// For example, inviting 2 friends starts the timeout and shows the waiting panel, while
		/// inviting 0 returns to the choice panel with a hint.
		/// </summary>
		private void FriendsInvited(int friendsInvited)
		{
			if (friendsInvited > 0)
			{
				ScheduleUpdate(_waitingTime, false);
				ShowComponent(View.CancelComponent, "Please wait for a friend to join your run");
			}
			else
			{
				ShowComponent(View.RandomOrInviteComponent, "You need to invite at least 1 friend to play with");
			}
		}

		/// <summary>
		/// The search and the timeout run side by side: whichever finishes first decides the next
		/// panel, unless a join succeeds and loads the game scene.
		/// </summary>
		private void OnSearchRandomClicked()
		{
			_joinCommand = RBRApp.Instance.JoinOrCreateRandomRoom(OnPublicRoomCreated);
			_joinCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnJoinSuccess, OnJoinFault));
			ScheduleUpdate(_waitingTime, false);
			ShowComponent(View.CancelComponent, "Please wait for opponent to join your run");
		}
		
		private void OnPublicRoomCreated(string roomName)
		{
			UnityEngine.Debug.Log("public room created: " + roomName);
			RBRApp.Instance.CreateMultiplayerGame(roomName);
		}

		private void OnJoinToNamedRoomFault(StateCommand stateCommand)
		{
			ShowComponent(View.GameUnavailableComponent, "Multiplayer game is no longer available. Start a new one");
		}

		/// <summary>
		/// The cast assumes every command sent to this responder is a PhotonRoomCommand; its Game
		/// becomes the scene argument.
		/// </summary>
		private void OnJoinSuccess(StateCommand stateCommand)
		{
			LoadScene<GameSceneController>(((PhotonRoomCommand) stateCommand).Game);
		}

		private void OnJoinFault(StateCommand stateCommand)
		{
			if (_needToSwitchRooms)
			{
				// This is a single-use retry: the flag is cleared so that a later fault reports
				// normally.
				_joinCommand = RBRApp.Instance.SwitchToRoomByName(_lastFacebookRequest.Data);
				_joinCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnJoinSuccess, OnJoinToNamedRoomFault));
				_needToSwitchRooms = false;
			}
			else
			{
				ShowComponent(View.CancelComponent, "No opponent was found for your run. Please try again later");
			}
		}

		protected override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
			Close();
		}

		/// <summary>
		/// Reached when _waitingTime expires without the scene having changed.
		/// </summary>
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			ShowComponent(View.CancelComponent, "No opponent was found for your run. Try again later");
		}

		/// <summary>
		/// Only the last panel shown is tracked and hidden, so on the first call nothing is hidden,
		/// and the other panels must already be inactive in the scene.
		/// </summary>
		public void ShowComponent(MultiplayerPopUpComponent component, string message)
		{
			if (_currentComponent != null)
			{
				_currentComponent.gameObject.SetActive(false);
			}

			component.gameObject.SetActive(true);
			component.ShowMessage(message);
			_currentComponent = component;
		}

		/// <summary>
		/// Public so that the main menu can retarget an already open pop-up; the stored request is
		/// what Accept later joins.
		/// </summary>
		public void SetupFacebookRequest(FacebookRequestInfo request)
		{
			_lastFacebookRequest = request;
			ShowComponent(View.AcceptOrDeclineComponent, _lastFacebookRequest.From.Name + " invited you to a run. Do you accept it?");
		}
	}
}
