/*
 * Observable state for the leaderboards pop-up. It holds the selected statistic type, a loaded
 * flag, pooled row widgets, one entry list per statistic, and the list currently shown.
 * LeaderboardsPopUpView reads these fields whenever the model reports a change.
 */
using PlayFab.ClientModels;
using RBR.Net.Commands;
using RBR.UI.MainMenu.Leaderboards.Components;
using StatisticType = RBR.Net.Commands.StatisticType;
using System.Collections.Generic;

namespace RBR.UI.MainMenu.Leaderboards
{
	public sealed class LeaderboardsPopUpModel : global::SyroLio.Core.Observable
	{
		public StatisticType ActiveLeaderboardType;
		public bool LeaderboardsLoaded;
		/// <summary>
		/// A pool of row widgets. The view shows one row per ActiveLeaderboard entry, so the pool
		/// must hold at least as many items as that list has entries.
		/// </summary>
		public List<LeaderboardPlayerItem> LeaderboardPlayerItems = new List<LeaderboardPlayerItem>();
		public List<global::PlayFab.ClientModels.PlayerLeaderboardEntry> SingleplayerMaxLeaderboard = new List<global::PlayFab.ClientModels.PlayerLeaderboardEntry>();
		public List<global::PlayFab.ClientModels.PlayerLeaderboardEntry> SingleplayerTotalLeaderboard = new List<global::PlayFab.ClientModels.PlayerLeaderboardEntry>();
		public List<global::PlayFab.ClientModels.PlayerLeaderboardEntry> MultiplayerMaxLeaderboard = new List<global::PlayFab.ClientModels.PlayerLeaderboardEntry>();
		public List<global::PlayFab.ClientModels.PlayerLeaderboardEntry> MultiplayerTotalLeaderboard = new List<global::PlayFab.ClientModels.PlayerLeaderboardEntry>();
		public List<global::PlayFab.ClientModels.PlayerLeaderboardEntry> MultiplayerGamesWonLeaderboard = new List<global::PlayFab.ClientModels.PlayerLeaderboardEntry>();
		/// <summary>
		/// The entry list that the view renders row by row, separate from the five per-statistic
		/// lists above.
		/// </summary>
		public List<global::PlayFab.ClientModels.PlayerLeaderboardEntry> ActiveLeaderboard = new List<global::PlayFab.ClientModels.PlayerLeaderboardEntry>();
	}
}
