/*
 * The main menu view bound to the app model. When the model changes, it shows the coin count and
 * applies the single sound setting to both effects and music. It enables the achievements button
 * component only while more achievements are unlocked by stars than have had their rewards
 * collected.
 */
using System.Linq;
using System.Collections.Generic;
using Assets.Source.RBR.UI.MainMenu.Achievements.Domain;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Domain;
using RBR.UI.MainMenu.Menu.Components;
using RBR.UI.MainMenu.Multiplayer;
using RBR.UI.MainMenu.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu
{
	public sealed class MainMenuSceneView : UIViewWithModel<AppModel>
	{
		public ShopPopUpController ShopPopUp;
		public MultiplayerPopUpController MultiplayerPopUp;
		public Button FreeCoins;
		public Button Profile;
		public Button Settings;
		public Button Shop;
		public Button CoinsShop;
		public Button SinglePlayer;
		public Button MultiPlayer;
		public Button Leaderboards;
		public Button Achievements;

		[SerializeField] 
		private Text _coins;

		protected override void OnModelChanged()
		{
			base.OnModelChanged();
			// Music and effects share the one IsSoundOn flag, so they cannot be toggled
			// separately.
			_coins.text = Model.Profile.Coins.ToString();
			SoundManager.Instance.IsSoundEffectEnabled = Model.IsSoundOn;
			SoundManager.Instance.IsBackgroundMusicEnabled = Model.IsSoundOn;
			List<AchievementsItemData> availableAchievements = MonoSingleton<PlayFabConfigs>.Instance.AchievementsDictionary.Values.ToList().FindAll(x => 
				x.StarsAmount <= Model.Profile.StarsCount);
			// For example, 12 stars with achievement thresholds of 5, 10 and 15 gives 2 available
			// achievements; with 1 reward collected, 2 > 1, so the component is enabled.
			Achievements.GetComponent<AchievementsButtonComponent>().enabled = availableAchievements.Count > Model.AchievementRewardsCollected.Count;
		}
	}
}
