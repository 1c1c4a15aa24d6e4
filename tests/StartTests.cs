using RBR.UI.MainMenu;
using Xunit;

namespace RBR.Tests
{
	public class StartTests
	{
		[Fact]
		public void GuestReachesTheMainMenuWithTheTitlesCoins()
		{
			var model = TestGame.BootToMenu();

			Assert.NotNull(TestGame.Find<MainMenuSceneController>());
			Assert.Equal(1000, model.Profile.Coins);
			Assert.Contains("1000", TestGame.Screen());
		}
	}
}
