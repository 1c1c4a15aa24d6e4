/*
 * Plays whole runs through text commands to TestGame.Do (wait, click, toggle, focus off) and
 * checks pausing, the death and game-over popups, free, bought and video continues, the rate-us
 * prompt and mission levels. A test starts a run, directly or after booting to the menu, advances
 * game time, then asserts on the scene model, on-screen text, the stored account and the app
 * model. Die is the shared step that kills the runner and fails at once if the hit did not.
 */
using System.Linq;
using RBR.UI;
using RBR.UI.Game;
using RBR.UI.Game.Missions;
using RBR.UI.Game.Unit.States;
using RBR.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RBR.Tests
{
	public class GameOverTests
	{
		/// <summary>Waits out the runner's shield, then it runs into the next obstacle.</summary>
		private static void Die(GameSceneController scene)
		{
			TestGame.Do("wait 3.5");
			RunTests.HitNext("Obstacle");
			Assert.IsType<UnitDeadState>(scene.View.Unit.StateMachine.State);
		}

		private static bool RateUsShown() => TestGame.Screen().Contains("remindLaterButton");

		[Fact]
		public void PauseStopsTimeShowsTheMissionsTogglesSoundResumesAndExitsToTheMenu()
		{
			var scene = RunTests.StartRun();
			var unit = scene.View.Unit;
			TestGame.Do("wait 2");

			TestGame.Do("focus off");
			Assert.True(scene.View.PausePopUp.gameObject.activeInHierarchy);
			// Focus loss pauses with timeScale 0, so two seconds of waiting must leave the
			// runner's x unchanged.
			Assert.Equal(0f, Time.timeScale);
			Assert.Contains("Run 500", TestGame.Screen());
			float x = unit.transform.position.x;
			TestGame.Do("wait 2");
			Assert.Equal(x, unit.transform.position.x);

			TestGame.Do("toggle SoundToggle");
			Assert.False(AppController.Instance.Model.IsSoundOn);
			Assert.False(SoundManager.Instance.IsBackgroundMusicEnabled);

			TestGame.Do("click Resume", 1f);
			Assert.False(scene.View.PausePopUp.gameObject.activeInHierarchy);
			// One second of running after Resume must carry the runner more than 20 units past the
			// paused x.
			Assert.True(unit.transform.position.x > x + 20f);

			TestGame.Do("focus off");
			TestGame.Do("click ExitMenu");
			// The rate-us prompt comes after the first game, so it is dismissed before the menu is
			// checked.
			TestGame.Do("click remindLaterButton", 3f);
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void DeathOffersTheFreeHeartThenTheGameOverPagesSendTheRunAndUpdateTheProfile()
		{
			var model = TestGame.BootToMenu();
			var scene = RunTests.EnterRun();
			TestGame.Do("wait 1.5");
			RunTests.HitNext("Coin");
			Die(scene);
			Assert.Contains("You ran for " + scene.Model.DistanceTravelled + " meters", TestGame.Screen());

			// The first death offers a free heart; using it hides the game-over popup and brings
			// the runner back.
			TestGame.Do("click UseHeartButton", 3f);
			Assert.False(scene.View.GameOverPopUp.gameObject.activeSelf);
			Assert.IsNotType<UnitDeadState>(scene.View.Unit.StateMachine.State);

			Die(scene);
			TestGame.Do("click CancelButton");
			Assert.Contains("You collected 1 coins", TestGame.Screen());
			TestGame.Do("click CancelButton");
			Assert.Contains("Jump 20", TestGame.Screen());
			TestGame.Do("click CloseButton");
			TestGame.Do("click BackToMenuButton", 1f);

			int distance = scene.Model.DistanceTravelled;
			Assert.True(distance > 100);
			var account = TestGame.Account(model.Profile.Id);
			Assert.Equal(distance, account.Statistics["SingleplayerLongestDistance"]);
			Assert.Equal(distance, account.Statistics["SingleplayerTotalDistance"]);
			Assert.Equal(1, account.Statistics["TotalGamesPlayed"]);
			// 1001 is the 1000 the account holds before any run, as 850 + 50 + 100 in the next
			// test shows, plus the one coin picked up.
			Assert.Equal(1001, account.Coins);
			Assert.Equal(1, model.Profile.TotalGames);
			Assert.Equal(distance, model.Profile.DistanceRun);

			TestGame.Do("click remindLaterButton", 3f);
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			Assert.Equal(1001, model.Profile.Coins);
		}

		[Fact]
		public void EachBoughtHeartCostsMoreTheVideoContinuesOnceAndDoublesTheCoins()
		{
			var model = TestGame.BootToMenu();
			var scene = RunTests.EnterRun();
			TestGame.Do("wait 1.5");
			RunTests.HitNext("Coin");
			RunTests.HitNext("Coin");
			RunTests.HitNext("Coin");
			Die(scene);
			TestGame.Do("click UseHeartButton", 3f);

			Die(scene);
			// After the free heart, bought hearts cost 50 and then 100.
			Assert.Equal("50", TestGame.Text("buyHeartCostText").text);
			TestGame.Do("click BuyHeartButton", 3f);
			Die(scene);
			Assert.Equal("100", TestGame.Text("buyHeartCostText").text);
			TestGame.Do("click BuyHeartButton", 3f);
			// 850 = 1000 − 50 − 100: both hearts are charged at once, while the run's three coins
			// are not yet added.
			Assert.Equal(850, TestGame.Account(model.Profile.Id).Coins);

			Die(scene);
			TestGame.Do("click WatchVideoButton", 2f);
			Assert.Equal("OK", TestGame.Text("cancelButtonText").text);
			TestGame.Do("click CancelButton", 3f);
			Assert.True(scene.Model.IsResurrected);

			Die(scene);
			// After the video resurrection the button is inactive; the later video click, after
			// CancelButton, doubles the 3 coins to 6.
			Assert.Contains("no active button", TestGame.Do("click WatchVideoButton"));
			TestGame.Do("click CancelButton");
			TestGame.Do("click WatchVideoButton", 3f);
			Assert.Equal(6, scene.Model.Coins);
			Assert.Equal("6", TestGame.Text("Coins").text);
			TestGame.Do("click CancelButton");
			TestGame.Do("click CloseButton");
			TestGame.Do("click PlayAgainButton", 1f);
			// 856 = 850 + 6, the doubled coins credited once the run ends.
			Assert.Equal(856, TestGame.Account(model.Profile.Id).Coins);
		}

		[Fact]
		public void RateUsComesAfterTheFirstGameThenEveryThirdUntilRated()
		{
			TestGame.BootToMenu();
			var shown = Enumerable.Range(1, 7).Select(game =>
			{
				RunTests.EnterRun();
				TestGame.Do("wait 1.5");
				TestGame.Do("focus off");
				TestGame.Do("click ExitMenu");
				bool rateUs = RateUsShown();
				TestGame.Do(game == 4 ? "click rateNowButton" : "click remindLaterButton", 3f);
				Assert.NotNull(TestGame.Find<MainMenuSceneController>());
				return rateUs;
			}).ToArray();

			// Prompted on games 1 and 4; rating on game 4 stops it, so game 7, due by the
			// every-third rule, stays false.
			Assert.Equal(new[] { true, false, false, true, false, false, false }, shown);
			Assert.True(AppController.Instance.Model.HasRatedApp);
		}

		[Fact]
		public void AReachedMissionMovesToItsNextLevelAndEarnsAStar()
		{
			var model = TestGame.BootToMenu();
			var scene = RunTests.EnterRun();
			while (scene.Model.DistanceRun < 500)
			{
				TestGame.Do("wait 1");
			}
			Die(scene);
			TestGame.Do("click CancelButton");
			TestGame.Do("click CancelButton");

			// Reaching 500 meters raises only the Run mission to Level2 and gives one star; Jump
			// stays at Level1.
			Assert.Equal(Level.Level2, model.MissionStatusList.Find(m => m.MissionType == MissionType.Run).CurrentLevel);
			Assert.Equal(Level.Level1, model.MissionStatusList.Find(m => m.MissionType == MissionType.Jump).CurrentLevel);
			Assert.Equal(1, model.Profile.StarsCount);

			TestGame.Do("click CloseButton");
			TestGame.Do("click PlayAgainButton");
			TestGame.Do("click remindLaterButton", 2f);
			TestGame.Do("focus off");
			// The next run's pause popup shows the Run mission's new goal of 1000.
			Assert.Contains("Run 1000", TestGame.Screen());
		}
	}
}
