/*
 * Checks the main-menu pop-ups of a booted game: settings, shop, coin shop, free coins, profile,
 * leaderboards and achievements, plus the state machine that runs server commands. Each test
 * clicks through TestGame and then compares views of the same value: the server account read
 * through Me(), the in-memory AppModel, and the XML save read by SavedModel(). Clickable and Rows
 * read the live Unity scene, so they only see objects that the last click left active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Source.RBR.UI.MainMenu.Achievements;
using Assets.Source.RBR.UI.MainMenu.Achievements.Components;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Net;
using RBR.Net.Commands;
using RBR.UI;
using RBR.UI.MainMenu.CoinsShop;
using RBR.UI.MainMenu.ExitGame;
using RBR.UI.MainMenu.Leaderboards;
using RBR.UI.MainMenu.Leaderboards.Components;
using RBR.UI.MainMenu.Menu.Components;
using RBR.UI.MainMenu.Settings;
using RBR.UI.MainMenu.Shop.ShopListItem;
using RBR.UI.Splash;
using Source.RBR.UI.MainMenu.PopUps;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace RBR.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Signs in with a username account instead of as a guest, for tests that need the
		/// profile's edit and relog.
		/// </summary>
		private static AppModel LoginToMenu(string nickname)
		{
			TestGame.Boot();
			LoginTests.AddAccount(nickname, "secret1");
			TestGame.Do("type NicknameInput " + nickname);
			TestGame.Do("type PasswordInput secret1");
			TestGame.Do("click LoginWithEmail", 8f);
			return AppController.Instance.Model;
		}

		/// <summary>
		/// Returns the server-side account of whoever is logged in, looked up by the model's
		/// profile id.
		/// </summary>
		private static PlayFabAccount Me() => TestGame.Account(AppController.Instance.Model.Profile.Id);

		private static string SavedModel() => File.ReadAllText(Path.Combine(TestGame.SaveFolder, AppModel.FILE_NAME));

		/// <summary>
		/// A button counts only when it is active in the hierarchy and interactable, so hidden or
		/// locked rows read false.
		/// </summary>
		private static bool Clickable(string name) => Object.FindObjectsOfType<Button>().Any(b => b.gameObject.activeInHierarchy && b.interactable && b.name == name);

		/// <summary>
		/// Collects the text picked out by the selector from every T in the scene and drops empty
		/// ones, so unused list rows are not counted.
		/// </summary>
		private static List<string> Rows<T>(Func<T, Text> text) where T : Component =>
			Object.FindObjectsOfType<T>().Select(text).Select(t => t.text).Where(t => t != "").ToList();

		[Fact]
		public void MainMenuShowsCoinsAppliesSoundLightsAchievementsAndAsksBeforeExit()
		{
			var model = TestGame.BootToMenu();
			var highlight = TestGame.Find<AchievementsButtonComponent>().Highlight;
			Assert.Equal("1000", TestGame.Text("coins").text);
			Assert.True(SoundManager.Instance.IsBackgroundMusicEnabled);
			Assert.False(highlight.activeSelf);

			model.Profile.StarsCount = 2;
			model.IsSoundOn = false;
			// SetChanged publishes the edits, and the 0.1-second run gives the views a frame to
			// react before the asserts.
			model.SetChanged();
			Engine.Run(0.1f);
			// Two stars light the achievements highlight, and switching sound off silences both
			// music and effects.
			Assert.True(highlight.activeSelf);
			Assert.False(SoundManager.Instance.IsBackgroundMusicEnabled || SoundManager.Instance.IsSoundEffectEnabled);

			TestGame.Do("back");
			Assert.NotNull(TestGame.Find<ExitGamePopUpController>());
			bool quit = false;
			Action onQuit = () => quit = true;
			// The handler is removed right after the click so that it does not outlive this test.
			Application.quitting += onQuit;
			TestGame.Do("click ConfirmButton");
			Application.quitting -= onQuit;
			Assert.True(quit);
		}

		[Fact]
		public void BackClosesTheOpenPopUpInsteadOfAskingToExit()
		{
			TestGame.BootToMenu();
			TestGame.Do("click Settings");
			// With a pop-up open, back closes it without opening the exit prompt; only a second
			// back asks to exit.
			TestGame.Do("back");
			Assert.Null(TestGame.Find<SettingsPopUpController>());
			Assert.Null(TestGame.Find<ExitGamePopUpController>());
			TestGame.Do("back");
			Assert.NotNull(TestGame.Find<ExitGamePopUpController>());
		}

		[Fact]
		public void ShopBuysAndEquipsAColourVariantAndAnAbilityLevel()
		{
			var model = TestGame.BootToMenu();
			TestGame.Do("click Shop", 1f);
			Assert.False(Clickable("BodyTab"));
			Assert.True(Clickable("HeadTab") && Clickable("AbilityTab"));
			// Nine rows, the same count the guest login test reads from the body catalog, and the
			// body tab is the one that is not clickable.
			Assert.Equal(9, Rows<ShopListItemBehaviour>(r => r.Lalel).Count);

			TestGame.Do("click Classic");
			Assert.True(Clickable("Color6"));
			TestGame.Do("click Color3");
			TestGame.Do("click BuyButton", 1f);
			TestGame.Do("click EquipButton", 1f);
			// 850 is 1000 less the green variant's price, and the server, the coin label and the
			// equipped type all agree.
			Assert.Equal(850, Me().Coins);
			Assert.Equal("850", TestGame.Text("Coins").text);
			Assert.Contains("body_classic_green", Me().Inventory);
			Assert.Equal("ClassicGreen", Me().Data["EquippedBodyType"]);
			Assert.Equal(BodyType.ClassicGreen, model.Profile.EquippedBodyType);

			TestGame.Do("click AbilityTab");
			TestGame.Do("click BuyButton", 1f);
			Assert.Contains("ability_wings_1", Me().Inventory);
			// Buying the wings ability sets its duration to 4 in both the model and the save, and
			// the cost label then reads 250.
			Assert.Equal(4, model.PowerUpModelsList.Single(p => p.Type == PowerUpType.Wings).Duration);
			Assert.Contains("<Duration>4</Duration>", SavedModel());
			Assert.Equal("250", TestGame.Text("SelectedItemCost").text);
		}

		[Fact]
		public void LeftAndRightWrapAroundTheRows()
		{
			TestGame.BootToMenu();
			TestGame.Do("click Shop", 1f);
			// Left from the first row wraps to the last one (Overalls) and right comes back to
			// Standard; the ability rows wrap the same way, to Crusher.
			TestGame.Do("click LeftButton");
			Assert.Equal("Overalls", TestGame.Text("SelectedItemName").text);
			TestGame.Do("click RightButton");
			Assert.Equal("Standard", TestGame.Text("SelectedItemName").text);
			TestGame.Do("click AbilityTab");
			TestGame.Do("click LeftButton");
			Assert.Equal("Crusher", TestGame.Text("SelectedItemName").text);
		}

		[Fact]
		public void BuyingWithoutEnoughCoinsOffersTheCoinsShop()
		{
			var model = TestGame.BootToMenu();
			TestGame.Do("click Shop", 1f);
			TestGame.Do("click LilSnoopy");
			Assert.Equal("LOCKED", TestGame.Text("SelectedItemName").text);
			TestGame.Do("click BuyButton", 1f);

			// The failed purchase leaves coins and items untouched and opens the not-enough-coins
			// pop-up, whose button swaps it for the coin shop.
			Assert.NotNull(TestGame.Find<NotEnoughCoinsPopUpController>());
			Assert.Equal(1000, Me().Coins);
			Assert.DoesNotContain("body_lilsnoopy", model.Profile.UnlockedItemIds);
			TestGame.Do("click OpenCoinsShopButton");
			Assert.Null(TestGame.Find<NotEnoughCoinsPopUpController>());
			Assert.NotNull(TestGame.Find<CoinsShopPopUpController>());
		}

		[Fact]
		public void ABodyOfAnotherAssetResetsTheHeadAndLocksTheHeadRows()
		{
			var model = TestGame.BootToMenu();
			// Purchases go through only with this flag set, and the coin pack bought first tops up
			// the balance before both outfit purchases.
			StandardPurchasingModule.TestPurchasesSucceed = true;
			TestGame.Do("click Shop", 1f);
			TestGame.Do("click CoinsShopButton");
			TestGame.Do("click coins_small", 1f);
			TestGame.Do("back");
			TestGame.Do("click HeadTab");
			TestGame.Do("click Afro");
			TestGame.Do("click BuyButton", 1f);
			TestGame.Do("click EquipButton", 1f);
			Assert.Equal("Afro", Me().Data["EquippedHeadType"]);

			TestGame.Do("click BodyTab");
			TestGame.Do("click Girl");
			TestGame.Do("click BuyButton", 1f);
			TestGame.Do("click EquipButton", 1f);
			// Equipping a body from another asset resets the head to Standard on the server and in
			// the model, and the Afro row is then locked.
			Assert.Equal(("Girl", "Standard"), (Me().Data["EquippedBodyType"], Me().Data["EquippedHeadType"]));
			Assert.Equal(HeadType.Standard, model.Profile.EquippedHeadType);
			TestGame.Do("click HeadTab");
			Assert.False(Clickable("Afro"));
		}

		[Fact]
		public void ACoinPackCreditsItsCoinsOnlyWhenPaid()
		{
			var model = TestGame.BootToMenu();
			TestGame.Do("click CoinsShop");
			// Without TestPurchasesSucceed the purchase does not go through, so coins stay at 1000
			// on both sides.
			TestGame.Do("click coins_small", 1f);
			Assert.Equal(1000, Me().Coins);
			Assert.Equal(1000, model.Profile.Coins);

			StandardPurchasingModule.TestPurchasesSucceed = true;
			TestGame.Do("click coins_medium", 1f);
			// coins_medium adds 3000: 1000 becomes 4000 on the server, on the label and in the
			// save.
			Assert.Equal(4000, Me().Coins);
			Assert.Equal("4000", TestGame.Text("coins").text);
			Assert.Contains("<Coins>4000</Coins>", SavedModel());
		}

		[Fact]
		public void AWatchedVideoCreditsFreeCoins()
		{
			var model = TestGame.BootToMenu();
			TestGame.Do("click FreeCoins");
			TestGame.Do("click WatchVideoButton", 3f);
			// A watched video adds 50 coins, taking the balance from 1000 to 1050.
			Assert.Equal(1050, Me().Coins);
			Assert.Equal(1050, model.Profile.Coins);
		}

		[Fact]
		public void ProfileShowsStatsRenamesAndRelogs()
		{
			var model = LoginToMenu("Hero");
			model.Profile.DistanceRun = 1234;
			TestGame.Do("click Profile");
			Assert.Equal("1234", TestGame.Text("distanceRun").text);
			// Before EditButton is clicked, the name field takes no input, and TestGame.Do returns
			// the reply that says so.
			Assert.Contains("no active input", TestGame.Do("type input Heroine"));

			TestGame.Do("click EditButton");
			TestGame.Do("type input Heroine", 1f);
			Assert.Equal("Heroine", Me().DisplayName);
			Assert.Equal("Heroine", model.Profile.Name);

			// Relog goes back to the splash with IsNewUser set and the username still filled in,
			// so logging in again shows the renamed display name.
			TestGame.Do("click relogButton", 2f);
			Assert.NotNull(TestGame.Find<SplashSceneController>());
			Assert.True(AppController.Instance.Model.IsNewUser);
			Assert.Contains("NicknameInput: [Hero]", TestGame.Screen());
			TestGame.Do("click LoginWithEmail", 8f);
			Assert.Equal("Heroine", AppController.Instance.Model.Profile.Name);
			Assert.True(Clickable("Profile"));
		}

		[Fact]
		public void AGuestProfileLinksFacebookAndOffersToRegister()
		{
			TestGame.BootToMenu();
			TestGame.Do("click Profile");
			// A guest has neither rename nor relog, and its register link opens a splash where
			// Register is offered and Facebook linking is not.
			Assert.False(Clickable("EditButton") || Clickable("relogButton"));
			TestGame.Do("click linkFacebook", 1f);
			Assert.Equal(FacebookStandIn.UserId, Me().FacebookId);

			TestGame.Do("click register", 2f);
			Assert.NotNull(TestGame.Find<SplashSceneController>());
			Assert.True(Clickable("Register") && !Clickable("linkFacebook"));
		}

		[Fact]
		public void SoundSwitchIsSaved()
		{
			TestGame.BootToMenu();
			TestGame.Do("click Settings");
			TestGame.Do("toggle SoundToggle");
			// Toggling writes IsSoundOn to the save at once, and reopening settings shows the
			// toggle off.
			Assert.Contains("IsSoundOn=\"false\"", SavedModel());
			Assert.False(SoundManager.Instance.IsSoundEffectEnabled);
			TestGame.Do("click CloseButton");
			TestGame.Do("click Settings");
			Assert.Contains("SoundToggle: off", TestGame.Screen());
		}

		[Fact]
		public void LeaderboardsShowTheBoardsAroundThePlayerByTab()
		{
			TestGame.Boot();
			// Two other players are created directly through PlayFab, stepping the engine after
			// each call so the login finishes before its statistics are posted.
			foreach (var (id, longest) in new[] { ("runner-1", 900), ("runner-2", 300) })
			{
				PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = id, CreateAccount = true }, null, null);
				Engine.Step();
				PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate>
				{
					new StatisticUpdate { StatisticName = "SingleplayerLongestDistance", Value = longest },
					new StatisticUpdate { StatisticName = "SingleplayerTotalDistance", Value = longest }
				} }, null, null);
				Engine.Step();
			}
			TestGame.Do("click PlayAsGuest", 8f);
			var run = new List<PlayFabStatisticItem> { new PlayFabStatisticItem { Type = StatisticType.SingleplayerLongestDistance, Value = 500 },
				new PlayFabStatisticItem { Type = StatisticType.SingleplayerTotalDistance, Value = 500 } };
			// The guest posts 500 twice: the longest board keeps the best value (500) and the
			// total board sums them (1000), which places the guest between 900 and 300 on each
			// board.
			RBRWebServerGateway.Instance.UpdatePlayerStatistics(run);
			RBRWebServerGateway.Instance.UpdatePlayerStatistics(run);

			TestGame.Do("click Leaderboards", 1f);
			Assert.Equal(new[] { "900", "500", "300" }, Rows<LeaderboardPlayerItem>(r => r.Value));
			Assert.Equal("Player " + AppController.Instance.Model.Profile.Id, Rows<LeaderboardPlayerItem>(r => r.PlayerName)[1]);
			TestGame.Do("click SingleplayerTotal/Button");
			Assert.Equal(new[] { "1000", "900", "300" }, Rows<LeaderboardPlayerItem>(r => r.Value));
			// The selected tab's button is disabled, and no one has multiplayer wins, so that
			// board shows no values.
			Assert.False(TestGame.Find<LeaderboardsPopUpController>().View.SingleplayerTotal.Button.interactable);
			TestGame.Do("click MultiplayerGamesWon/Button");
			Assert.Empty(Rows<LeaderboardPlayerItem>(r => r.Value));
			TestGame.Do("click BackButton");
			Assert.Null(TestGame.Find<LeaderboardsPopUpController>());
		}

		[Fact]
		public void AchievementsClaimUnlockedRewardsOnce()
		{
			var model = TestGame.BootToMenu();
			model.Profile.StarsCount = 5;
			TestGame.Do("click Achievements");
			// Five stars make two rewards claimable.
			Assert.Equal(2, Object.FindObjectsOfType<AchivementsItemBehaviour>().Count(a => a.ClaimButton.gameObject.activeSelf));

			TestGame.Do("click ClaimButton", 1f);
			// The first claim adds 250 coins and records Level2 in both the model and the save.
			Assert.Equal(1250, Me().Coins);
			Assert.Equal(1250, model.Profile.Coins);
			Assert.Equal(new[] { Level.Level2 }, model.AchievementRewardsCollected);
			Assert.Contains("<Level>Level2</Level>", SavedModel());

			TestGame.Do("back");
			TestGame.Do("click Achievements");
			var claimable = Object.FindObjectsOfType<AchivementsItemBehaviour>().Where(a => a.ClaimButton.gameObject.activeSelf).ToList();
			// Going back and reopening rebuilds the list, leaving one claimable item, the one
			// labelled 2 stars.
			Assert.Equal("2 stars", Assert.Single(claimable).Stars.text);

			// Two claims before the server confirms the first: each level is recorded once.
			model.Profile.StarsCount = 10;
			TestGame.Do("back");
			TestGame.Do("click Achievements");
			// Host.Execute clicks without advancing time, so the second click lands before the
			// first reply; together the two claims add 600 coins, taking 1250 to 1850.
			RBR.Example.Host.Execute("click ClaimButton");
			TestGame.Do("click ClaimButton", 1f);
			Assert.Equal(new[] { Level.Level2, Level.Level3, Level.Level1 }, model.AchievementRewardsCollected);
			Assert.Equal(1850, Me().Coins);
		}

		[Fact]
		public void ANewStateReleasesTheStateBeforeItAndItsCommands()
		{
			TestGame.BootToMenu();
			var machine = AppController.Instance.StateMachine;
			var ready = machine.State;
			// Starts a leaderboard command under the ready state, so the next state change has a
			// live command to release.
			var command = machine.Execute<GetLeaderboardsCommand>(10);

			machine.ApplyState<RBR.States.AppPlayFabErrorState>();
			// Both references read null after ApplyState, and four seconds later the machine is
			// back in AppReadyState.
			Assert.True(ready == null && command == null);
			Engine.Run(4f);
			Assert.IsType<RBR.States.AppReadyState>(machine.State);
		}

		[Fact]
		public void ACommandsTokenAnswersItsResultOrFaultEvenToLateResponders()
		{
			TestGame.BootToMenu();
			var machine = AppController.Instance.StateMachine;
			var answers = new List<string>();
			// The rename to "ab" fails and the rename to "Hero" succeeds; only the success runs
			// its callback.
			var rejected = machine.Execute<UpdatePlayerNameCommand>("ab", (Action) (() => answers.Add("renamed")));
			var accepted = machine.Execute<UpdatePlayerNameCommand>("Hero", (Action) (() => answers.Add("renamed")));
			Engine.Run(0.5f);

			// Responders added after the commands have finished still receive the stored outcome:
			// fault for the rejected rename and ok for the accepted one.
			rejected.AsyncToken.AddResponder(new SyroLio.Core.Responder<SyroLio.Core.StateCommand>(c => answers.Add("ok"), c => answers.Add("fault")));
			accepted.AsyncToken.AddResponder(new SyroLio.Core.Responder<SyroLio.Core.StateCommand>(c => answers.Add("ok"), c => answers.Add("fault")));
			Assert.Equal(new[] { "renamed", "fault", "ok" }, answers);
		}
	}
}
