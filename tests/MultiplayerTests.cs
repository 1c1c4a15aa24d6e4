/*
 * Runs multiplayer flows against an opponent driven by TestGame's "opponent ..." commands. The
 * flows are random matching with its one-minute timeout, Facebook invites to a hidden room, an
 * invite to a room that is gone, and full races. The race tests share Die and FinishRace: the
 * first kills the local runner, and the second walks through the game-over pages and returns the
 * won statistic the server received.
 */
using System.Linq;
using Facebook.Unity;
using RBR.Net;
using RBR.Net.Messages;
using RBR.UI.Game;
using RBR.UI.Game.States;
using RBR.UI.Game.Unit.States.PowerUp;
using UnityEngine;
using Xunit;

namespace RBR.Tests
{
	public class MultiplayerTests
	{
		/// <summary>
		/// The text shown while a random search is waiting, before any timeout.
		/// </summary>
		private const string Waiting = "Please wait for opponent to join your run";

		[Fact]
		public void RandomOpponentJoinsAndTheRaceOpensWithTheirOutfit()
		{
			TestGame.BootToMenu();
			TestGame.Do("click MultiPlayer");
			TestGame.Do("click RandomPlayer", 2f);
			Assert.Equal(Waiting, TestGame.Text("MessageText").text);

			// Once the opponent joins, the local player owns the room and the opponent's unit uses
			// the outfit they sent.
			TestGame.Do("opponent join", 3f);

			var scene = TestGame.Find<GameSceneController>();
			var game = scene.Model.MultiplayerGame;
			Assert.True(game.IsOwner);
			Assert.Equal("Rival", game.Opponent.Name);
			Assert.Equal(BodyType.Girl, game.Opponent.EquippedBodyType);
			Assert.StartsWith("Girl", scene.View.Opponent.name);
			Assert.IsType<GameWaitingForOpponentState>(scene.StateMachine.State);
			Assert.Equal("Waiting for opponent...", TestGame.Text("WaitingForOpponentTextGO").text);
		}

		[Fact]
		public void NobodyJoiningWithinAMinuteShowsTheTimeoutAndCancelLeavesTheRoom()
		{
			TestGame.BootToMenu();
			TestGame.Do("click MultiPlayer");
			// At 58 seconds the search is still waiting; three more seconds pass the minute and
			// show the timeout, while the player stays in the room until Cancel.
			TestGame.Do("click RandomPlayer", 58f);
			Assert.Equal(Waiting, TestGame.Text("MessageText").text);

			Engine.Run(3f);
			Assert.Equal("No opponent was found for your run. Try again later", TestGame.Text("MessageText").text);
			Assert.True(PhotonNetwork.inRoom);

			TestGame.Do("click Cancel");
			Assert.False(PhotonNetwork.inRoom);
			Assert.Null(TestGame.Text("MessageText"));
		}

		[Fact]
		public void AReopenedPopUpKeepsItsChoicePastTheCancelledSearchsMinute()
		{
			TestGame.BootToMenu();
			TestGame.Do("click MultiPlayer");
			TestGame.Do("click RandomPlayer", 40f);
			TestGame.Do("click Cancel");
			// Cancelling at 40 seconds and then waiting 25 more carries the cancelled search past
			// its minute, yet the reopened pop-up still shows its opening message and both
			// buttons.
			TestGame.Do("click MultiPlayer", 25f);

			Assert.Equal("You can invite friend to join your run or search for random opponent", TestGame.Text("MessageText").text);
			Assert.Contains("RandomPlayer InviteFriend", TestGame.Screen());
		}

		[Fact]
		public void InvitingAFriendLogsInToFacebookAndInvitesThemToAPrivateRoom()
		{
			var model = TestGame.BootToMenu();
			TestGame.Do("click MultiPlayer");
			TestGame.Do("click InviteFriend", 2f);

			Assert.True(model.Profile.IsLoggedInWithFacebook);
			// The invite room is hidden, and the only Facebook request carries the room name as
			// its data.
			Assert.False(PhotonNetwork.room.IsVisible);
			Assert.Equal(PhotonNetwork.room.Name, FacebookStandIn.SentRequests.Single().Data);
			Assert.Equal("Please wait for a friend to join your run", TestGame.Text("MessageText").text);

			TestGame.Do("opponent join", 3f);
			Assert.Equal("Rival", TestGame.Find<GameSceneController>().Model.MultiplayerGame.Opponent.Name);
		}

		[Fact]
		public void AcceptingAnInviteToAGoneRoomShowsItIsNoLongerAvailable()
		{
			TestGame.Boot();
			// The invite arrives before login and its room is already left, so accepting after the
			// Facebook login finds no room.
			TestGame.Do("invite");
			TestGame.Do("opponent leave");
			TestGame.Do("click LoginWithFacebook", 8f);
			Assert.Equal("Rival invited you to a run. Do you accept it?", TestGame.Text("MessageText").text);

			TestGame.Do("click Accept", 2f);

			Assert.Equal("Multiplayer game is no longer available. Start a new one", TestGame.Text("MessageText").text);
			Assert.False(PhotonNetwork.inRoom);
			Assert.Null(TestGame.Find<GameSceneController>());
		}

		[Fact]
		public void TwoPlayerRaceOnAnAnnouncedGameMirrorsTheOpponentAndEndsInAWin()
		{
			var model = TestGame.BootToMenu();
			StartGameMessage start = null;
			// The handler keeps the StartGameMessage broadcast under RUN_EVENT, so its sequences
			// can be compared with the level built on this side.
			PhotonNetwork.OnEventCall += (code, content, sender) =>
			{
				if (code == RBRApp.RUN_EVENT) start = JsonUtility.FromJson<StartGameMessage>((string) content);
			};
			string created = TestGame.Do("opponent create", 1f);
			TestGame.Do("click accept", 2f);

			var scene = TestGame.Find<GameSceneController>();
			// The reply to "opponent create" ends with the room's name.
			Assert.EndsWith(PhotonNetwork.room.Name, created);
			Assert.False(scene.Model.MultiplayerGame.IsOwner);
			Assert.Equal(start.Templates, scene.Model.TemplateSequence);
			Assert.Equal(start.PowerUps, scene.Model.PowerUpSequence);
			Assert.NotNull(TestGame.Text("CountDownText"));

			Engine.Run(3f);
			Assert.IsType<GamePlayMultiplayerState>(scene.StateMachine.State);
			TestGame.Do("hit Ground", 0.1f);
			TestGame.Do("opponent jump", 0.2f);
			Assert.Equal(1, scene.View.Opponent.Model.JumpsCount);
			TestGame.Do("opponent powerup Stroller", 2f);
			Assert.IsType<UnitRideState>(scene.View.Opponent.StateMachine.State);
			// The distance label shows how far apart the two runners are, as an absolute value.
			Assert.Equal(Mathf.Abs(scene.Model.DistanceTravelledOpponent - scene.Model.DistanceTravelled).ToString(), TestGame.Text("distance").text);

			TestGame.Do("opponent die");
			Assert.True(scene.Model.MultiplayerGame.IsWinner);
			Assert.Equal("You won! Keep running", TestGame.Text("text").text);
			Die();
			// The opponent died first, so the win line shows and the account records one game
			// played and one won.
			Assert.Equal(1, FinishRace());
			Assert.Equal(1, TestGame.Account(model.Profile.Id).Statistics["MultiplayerGamesPlayed"]);
		}

		[Fact]
		public void DyingBeforeTheOpponentLosesTheRace()
		{
			TestGame.BootToMenu();
			TestGame.Do("click MultiPlayer");
			TestGame.Do("click RandomPlayer", 2f);
			TestGame.Do("opponent join", 3f);
			// The other side resends ready until the start arrives: one countdown starts.
			TestGame.Do("opponent ready", 0.5f);
			TestGame.Do("opponent ready", 0.5f);
			Assert.Single(Object.FindObjectsOfType<RBR.UI.Game.Commands.CountDownCommand>());
			TestGame.Do("opponent ready", 4f);
			var scene = TestGame.Find<GameSceneController>();

			// Here the local runner dies first, so the opponent's later death brings no win.
			Die();
			TestGame.Do("opponent die");

			Assert.False(scene.Model.MultiplayerGame.IsWinner);
			Assert.DoesNotContain("You won! Keep running", TestGame.Screen());
			Assert.Equal(0, FinishRace());
		}

		/// <summary>The local runner dies: in a race, losing focus counts as death.</summary>
		private static void Die()
		{
			TestGame.Do("focus off");
			TestGame.Do("focus on");
		}

		/// <summary>
		/// Leaves the game-over pages and returns the MultiplayerGamesWon statistic sent; checks the winner line against it.
		/// </summary>
		private static int FinishRace()
		{
			var model = AppController.Instance.Model;
			TestGame.Do("click CancelButton");
			// The winner line is read before CloseButton removes the page.
			string winner = TestGame.Text("WinnerText").text;
			TestGame.Do("click CloseButton", 2f);
			int won = TestGame.Account(model.Profile.Id).Statistics["MultiplayerGamesWon"];
			// A won count of 1 expects "You won!", and any other count expects "You loose!".
			Assert.Equal(won == 1 ? "You won!" : "You loose!", winner);
			return won;
		}
	}
}
