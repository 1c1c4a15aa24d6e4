/*
 * Fetches five PlayFab leaderboards around the local player, one statistic at a time, and stores
 * each in a public list for the caller to read after completion. Each success callback starts the
 * next request, so the order is fixed: singleplayer longest, singleplayer total, multiplayer
 * longest, multiplayer total, then games won. The command succeeds only after the last response
 * arrives. Any error stops the chain through OnPlayFabError and fails the command, so the lists
 * not yet reached keep their earlier contents.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using RBR.UI;
using UnityEngine;

namespace RBR.Net.Commands
{
	public sealed class GetLeaderboardsCommand : PlayFabCommand
	{
		/// <summary>
		/// Entry count per request, read from args[0] and reused by all five calls; with 10, each
		/// leaderboard holds at most 10 entries near the player.
		/// </summary>
		private int _maxItems;
		
		/// <summary>
		/// Each list starts empty, and its response replaces it rather than appending to it.
		/// </summary>
		public List<PlayerLeaderboardEntry> SingleplayerMaxLeaderboard = new List<PlayerLeaderboardEntry>();
		public List<PlayerLeaderboardEntry> SingleplayerTotalLeaderboard = new List<PlayerLeaderboardEntry>();
		public List<PlayerLeaderboardEntry> MultiplayerMaxLeaderboard = new List<PlayerLeaderboardEntry>();
		public List<PlayerLeaderboardEntry> MultiplayerTotalLeaderboard = new List<PlayerLeaderboardEntry>();
		public List<PlayerLeaderboardEntry> MultiplayerGamesWonLeaderboard = new List<PlayerLeaderboardEntry>();

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			_maxItems = (int) args[0];

			PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
			{
				StatisticName = StatisticType.SingleplayerLongestDistance.ToString(),
				MaxResultsCount = _maxItems
			},
			result =>
			{
				SingleplayerMaxLeaderboard = result.Leaderboard;
				GetLeaderboardsSingleTotal();
			},
			OnPlayFabError);
		}
		
		private void GetLeaderboardsSingleTotal()
		{
			PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
				{
					StatisticName = StatisticType.SingleplayerTotalDistance.ToString(),
					MaxResultsCount = _maxItems
				},
				result =>
				{
					SingleplayerTotalLeaderboard = result.Leaderboard;
					GetLeaderboardsMultiMax();
				},
				OnPlayFabError);
		}

		private void GetLeaderboardsMultiMax()
		{
			PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
				{
					StatisticName = StatisticType.MultiplayerLongestDistance.ToString(),
					MaxResultsCount = _maxItems
				},
				result =>
				{
					MultiplayerMaxLeaderboard = result.Leaderboard;
					GetLeaderboardsMultiTotal();
				},
				OnPlayFabError);
		}

		private void GetLeaderboardsMultiTotal()
		{
			PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
				{
					StatisticName = StatisticType.MultiplayerTotalDistance.ToString(),
					MaxResultsCount = _maxItems
				},
				result =>
				{
					MultiplayerTotalLeaderboard = result.Leaderboard;
					GetLeaderboardsMultiGamesWon();
				},
				OnPlayFabError);
		}

		private void GetLeaderboardsMultiGamesWon()
		{
			PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
				{
					StatisticName = StatisticType.MultiplayerGamesWon.ToString(),
					MaxResultsCount = _maxItems
				},
				result =>
				{
					MultiplayerGamesWonLeaderboard = result.Leaderboard;
					FinishCommand(true);
				},
				OnPlayFabError);
		}
	}
}
