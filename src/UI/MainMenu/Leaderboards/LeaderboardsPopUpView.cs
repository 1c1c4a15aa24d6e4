/*
 * Renders LeaderboardsPopUpModel each time it changes. It shows a loading indicator until the data
 * is loaded and highlights the toggle that matches the active statistic. It then reuses the pooled
 * row items to display the active entries in order. The buttons are only exposed here, and other
 * code wires them up.
 */
using RBR.UI.MainMenu.Leaderboards.Components;
using UnityEngine;
using UnityEngine.UI;
using StatisticType = RBR.Net.Commands.StatisticType;

namespace RBR.UI.MainMenu.Leaderboards
{
	public sealed class LeaderboardsPopUpView : global::SyroLio.UI.UIViewWithModel<LeaderboardsPopUpModel>
	{
		public LeaderboardToggleButton SingleplayerMax;
		public LeaderboardToggleButton SingleplayerTotal;
		public LeaderboardToggleButton MultiplayerMax;
		public LeaderboardToggleButton MultiplayerTotal;
		public LeaderboardToggleButton MultiplayerGamesWon;
		public Button BackButton;
		public LeaderboardPlayerItem ClonnableItem;
		public RectTransform LeaderboardItemsHolder;
		public GameObject LoadingIndicator;
		public Text NameText;
		public Text ValueText;

		protected override void OnModelChanged()
		{
			base.OnModelChanged();
			// The loading indicator and the two header texts are exact opposites: the indicator
			// shows while loading, the headers once loaded.
			LoadingIndicator.SetActive(!Model.LeaderboardsLoaded);
			NameText.gameObject.SetActive(Model.LeaderboardsLoaded);
			ValueText.gameObject.SetActive(Model.LeaderboardsLoaded);
			// Each toggle compares against a different statistic, so at most one is highlighted.
			// If the active type matches none of them, all five stay off.
			SingleplayerMax.Activate(Model.ActiveLeaderboardType == StatisticType.SingleplayerLongestDistance);
			SingleplayerTotal.Activate(Model.ActiveLeaderboardType == StatisticType.SingleplayerTotalDistance);
			MultiplayerMax.Activate(Model.ActiveLeaderboardType == StatisticType.MultiplayerLongestDistance);
			MultiplayerTotal.Activate(Model.ActiveLeaderboardType == StatisticType.MultiplayerTotalDistance);
			MultiplayerGamesWon.Activate(Model.ActiveLeaderboardType == StatisticType.MultiplayerGamesWon);
			// With an empty pool there is nothing to draw, so the method returns after the toggles
			// and indicator are updated.
			if(Model.LeaderboardPlayerItems.Count == 0)
			{
				return;
			}

			// Every row is hidden first so that rows left over from a longer previous list do not
			// stay visible.
			foreach (LeaderboardPlayerItem item in Model.LeaderboardPlayerItems)
			{
				item.gameObject.SetActive(false);
			}

			// The index i addresses both lists. For example, with 10 pooled items and 7 entries,
			// rows 0 to 6 are shown and set up, and rows 7 to 9 stay hidden.
			for (int i = 0; i < Model.ActiveLeaderboard.Count; i++)
			{
				Model.LeaderboardPlayerItems[i].gameObject.SetActive(true);
				Model.LeaderboardPlayerItems[i].Setup(Model.ActiveLeaderboard[i]);
			}
		}
	}
}
