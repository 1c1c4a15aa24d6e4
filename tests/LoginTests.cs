/*
 * Drives the login splash through TestGame's text commands and checks the screen, the AppModel,
 * the accounts held by PlayFabTitle and the save file. AddAccount creates an account from outside
 * the UI, while Register fills in the on-screen form. Restart boots a second run on the same save
 * folder, so a test can check what carries over. Engine.Run and the time argument of TestGame.Do
 * advance simulated time so that server replies and scene changes arrive before each assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Example;
using RBR.UI;
using RBR.UI.Loader;
using RBR.UI.MainMenu;
using RBR.UI.Splash.Components;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace RBR.Tests
{
	public class LoginTests
	{
		/// <summary>Starts the program again on the same save folder; the server reads its accounts from there.</summary>
		private static void Restart()
		{
			// The resets come before Host.Boot, so the new boot starts from cleared static state
			// and picks up only what the save folder holds.
			Engine.Reset();
			PlayFabTitle.Reset();
			PhotonRemotePlayer.Reset();
			FacebookStandIn.Reset();
			Host.Boot(TestGame.SaveFolder, true);
		}

		/// <summary>An account that signed up on another device.</summary>
		internal static void AddAccount(string username, string password)
		{
			PlayFabClientAPI.RegisterPlayFabUser(new RegisterPlayFabUserRequest
			{
				Username = username, DisplayName = username, Email = username + "@mail.com", Password = password
			}, null, null);
			// One engine step lets the queued request finish before the caller starts typing into
			// the UI.
			Engine.Step();
		}

		private static void Register(string nickname, string email, string password, string confirm)
		{
			TestGame.Do("click Register");
			TestGame.Do("type NicknameInput " + nickname);
			TestGame.Do("type EmailInput " + email);
			TestGame.Do("type PasswordInput " + password);
			TestGame.Do("type ConfirmPasswordInput " + confirm);
			// The one-second run lets the register reply arrive, so callers can read the feedback
			// message straight away.
			TestGame.Do("click RegisterButton", 1f);
		}

		[Fact]
		public void TheNextStartShowsTheDisclaimerThenTheSavedLoginWhichReachesTheSameCoinsAndItems()
		{
			TestGame.Boot(true);
			Register("Hero", "h@mail.com", "secret1", "secret1");
			// Eight seconds take the new account through the loader into the main menu before
			// shopping.
			Engine.Run(8f);
			BuyAndEquipBiker();
			// After registering, the save file holds the nickname, and the restart below relies on
			// it to prefill the login fields.
			Assert.Contains("Nickname=\"Hero\"", File.ReadAllText(Path.Combine(TestGame.SaveFolder, AppModel.FILE_NAME)));

			Restart();
			// The disclaimer is up at 2.5 seconds and gone one second later, which pins its
			// display window between those two points.
			Engine.Run(2.5f);
			Assert.NotNull(TestGame.Find<DisclaimerComponent>());
			Engine.Run(1f);
			Assert.Null(TestGame.Find<DisclaimerComponent>());
			Assert.Contains("NicknameInput: [Hero]", TestGame.Screen());
			Assert.Contains("PasswordInput: [secret1]", TestGame.Screen());
			// A saved login hides the guest button, and Facebook and ads are both initialized by
			// the time the form shows.
			Assert.DoesNotContain("PlayAsGuest", TestGame.Screen());
			Assert.True(FB.IsInitialized && Advertisement.isInitialized);

			TestGame.Do("click LoginWithEmail", 8f);
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			AssertKeptBiker("Hero");
		}

		[Fact]
		public void GuestLoginShowsEachStepThroughTheLoaderToTheMainMenu()
		{
			TestGame.Boot();
			Host.Execute("click PlayAsGuest");
			var statuses = new List<string>();
			var progress = new List<float>();
			// Steps one frame at a time, at most 300 frames, and stops as soon as the main menu
			// exists, so every status text and slider value along the way is sampled.
			for (int frame = 0; frame < 300 && TestGame.Find<MainMenuSceneController>() == null; frame++)
			{
				Engine.Step();
				string status = TestGame.Text("TextStatus")?.text;
				// Only the first sighting of each status is kept, so the list records the order of
				// distinct steps rather than how long each one showed.
				if (!string.IsNullOrEmpty(status) && !statuses.Contains(status)) statuses.Add(status);
				if (TestGame.Find<LoaderSceneController>() != null) progress.Add(TestGame.Find<Slider>().value);
			}

			Assert.Equal(new[] { "Login...", "Downloading resources...", "Connecting to photon...", "Connecting to lobby...", "Almost done..." }, statuses);
			Assert.True(progress.Count > 1 && progress.Last() > 0.5f);
			// Equal to its own sorted copy means the loader bar never moved backwards.
			Assert.Equal(progress.OrderBy(p => p), progress);
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			var model = AppController.Instance.Model;
			Assert.True(model.IsPlayerGuest);
			// A guest account gets a display name built from its profile id.
			Assert.Equal("Player " + model.Profile.Id, TestGame.Account(model.Profile.Id).DisplayName);
			Assert.Equal(new[] { "body_standard", "head_standard" }, model.Profile.UnlockedItemIds);
			Assert.Equal(9, PlayFabCatalogItems.Instance.BodyCatalogDictionary.Count);
			Assert.Equal(5, PlayFabConfigs.Instance.AchievementsDictionary.Count);
			Assert.Equal(4, PlayFabConfigs.Instance.MissionsList.Count);
			Assert.True(PhotonNetwork.insideLobby);
		}

		[Fact]
		public void AReturningGuestGetsCoinsItemsAndOutfitFromTheServer()
		{
			var model = TestGame.BootToMenu(true);
			BuyAndEquipBiker();
			// Deleting the local save means the restored coins, items and outfit can only come
			// from the server account.
			File.Delete(Path.Combine(TestGame.SaveFolder, AppModel.FILE_NAME));

			Restart();
			Engine.Run(4f);
			TestGame.Do("click PlayAsGuest", 8f);

			AssertKeptBiker(model.Profile.Name);
		}

		private static void BuyAndEquipBiker()
		{
			TestGame.Do("click Shop", 1f);
			TestGame.Do("click Biker");
			TestGame.Do("click BuyButton", 1f);
			TestGame.Do("click EquipButton", 1f);
		}

		/// <summary>The player of that name is back with the coins left after buying the Biker outfit, and wears it.</summary>
		private static void AssertKeptBiker(string name)
		{
			var model = AppController.Instance.Model;
			Assert.Equal(name, model.Profile.Name);
			// Exactly one server player has this display name, so coming back did not create a
			// second account.
			Assert.Single(PlayFabTitle.Players, p => p.DisplayName == name);
			// 700 is the 1000 coins a new account shows in the main menu, less the Biker price
			// paid in BuyAndEquipBiker.
			Assert.Equal(700, model.Profile.Coins);
			Assert.Contains("body_biker", model.Profile.UnlockedItemIds);
			Assert.Equal(BodyType.Biker, model.Profile.EquippedBodyType);
		}

		[Theory]
		[InlineData("Hero", "", "Please enter correct email and password")]
		[InlineData("Hero", "wrong12", "Invalid username or password")]
		[InlineData("Nobody", "secret1", "User not found")]
		public void AFailedLoginShowsItsMessage(string nickname, string password, string message)
		{
			TestGame.Boot();
			AddAccount("Hero", "secret1");
			TestGame.Do("type NicknameInput " + nickname);
			TestGame.Do("type PasswordInput " + password);
			TestGame.Do("click LoginWithEmail", 1f);

			// The three cases cover an empty password, a wrong password for an existing account,
			// and a name with no account.
			Assert.Equal(message, TestGame.Text("UserFeedbackMessage").text);
			Assert.Null(TestGame.Find<MainMenuSceneController>());
			// Typing again removes the feedback text, so an old error does not stay under new
			// input.
			TestGame.Do("type PasswordInput x");
			Assert.Null(TestGame.Text("UserFeedbackMessage"));
		}

		[Fact]
		public void LoginWithNicknameAndPasswordReachesTheMenuAsThatPlayer()
		{
			TestGame.Boot();
			AddAccount("Hero", "secret1");
			TestGame.Do("type NicknameInput Hero");
			TestGame.Do("type PasswordInput secret1");
			TestGame.Do("click LoginWithEmail", 8f);

			var model = AppController.Instance.Model;
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			Assert.False(model.IsPlayerGuest);
			Assert.Equal("Hero", model.Profile.Name);
			// The username matches as well as the display name, so the login used the account that
			// AddAccount created.
			Assert.Equal("Hero", TestGame.Account(model.Profile.Id).Username);
		}

		[Theory]
		[InlineData("Hero", "h@mail.com", "secret1", "secret2", "Passwords do not match. Please check and try again")]
		[InlineData("Hero", "h@mail.com", "", "", "You need to fill in all required fields")]
		[InlineData("Ho", "h@mail.com", "secret1", "secret1", "Your nickname should be 3-25 characters length")]
		[InlineData("Hero", "h@mail.com", "short", "short", "Your password should be 6-100 characters length")]
		[InlineData("Hero", "no-address", "secret1", "secret1", "Incorrect e-mail address. Please check and try again")]
		[InlineData("Rival", "r@mail.com", "secret1", "secret1", "Nickname is taken. Please choose another one")]
		[InlineData("Taken", "t@mail.com", "secret1", "secret1", "Username not available")]
		[InlineData("Hero", "taken@mail.com", "secret1", "secret1", "E-mail address is taken. Please use another one.")]
		public void RegisterShowsEachValidationMessage(string nickname, string email, string password, string confirm, string message)
		{
			TestGame.Boot();
			AddAccount("Taken", "secret1");
			// AddAccount runs first so that the "Taken" username and its email exist when the form
			// is submitted.
			Register(nickname, email, password, confirm);

			Assert.Equal(message, TestGame.Text("UserFeedBackMessage").text);
			Assert.Null(TestGame.Find<MainMenuSceneController>());
		}

		[Fact]
		public void RegisterLogsInNamesThePlayerAndGoesOn()
		{
			TestGame.Boot();
			Register("Hero", "h@mail.com", "secret1", "secret1");
			Engine.Run(8f);

			var model = AppController.Instance.Model;
			var account = TestGame.Account(model.Profile.Id);
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			Assert.Equal(("Hero", "Hero"), (account.Username, account.DisplayName));
			// The model keeps the entered nickname and password, which a later start uses to
			// refill the login form.
			Assert.Equal(("Hero", "secret1", false), (model.Nickname, model.Password, model.IsPlayerGuest));
		}

		[Fact]
		public void AReturningGuestWhoRegistersKeepsTheGuestAccount()
		{
			string guestId = TestGame.BootToMenu(true).Profile.Id;
			Restart();
			Engine.Run(4f);
			TestGame.Do("click PlayAsGuest", 8f);
			TestGame.Do("click Profile");
			TestGame.Do("click register", 2f);
			Register("Hero", "h@mail.com", "secret1", "secret1");
			Engine.Run(8f);

			var model = AppController.Instance.Model;
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			// Registering keeps the guest's profile id, and the same server account now carries
			// the username.
			Assert.Equal(guestId, model.Profile.Id);
			Assert.Equal(("Hero", "Hero"), (TestGame.Account(guestId).Username, TestGame.Account(guestId).DisplayName));
			Assert.Equal("Hero", model.Profile.Name);
			// Only one server player has a CustomId, so no second custom-id account appeared along
			// the way.
			Assert.Single(PlayFabTitle.Players, p => p.CustomId != null);
		}

		[Fact]
		public void FacebookLoginReachesTheMenuOnTheFacebookAccount()
		{
			TestGame.Boot();
			TestGame.Do("click LoginWithFacebook", 8f);

			var model = AppController.Instance.Model;
			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			Assert.False(model.IsPlayerGuest);
			// The account the profile points at carries the FacebookId of FacebookStandIn's user.
			Assert.Equal(FacebookStandIn.UserId, TestGame.Account(model.Profile.Id).FacebookId);
		}
	}
}
