/*
 * Each opening builds ten hidden rows, ties the five tabs to their statistics, and sends one
 * GetLeaderboardsCommand. When it answers, all five boards are copied into the model. From then
 * on, a tab click only chooses which stored board the model exposes, and SetChanged lets the view
 * redraw the rows. OnClose undoes the subscriptions and destroys the rows, so the next opening
 * starts fresh.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using SyroLio.Core;
using SyroLio.UI;
using RBR.Net.Commands;
using RBR.UI.MainMenu.Leaderboards.Components;
using StatisticType = RBR.Net.Commands.StatisticType;

namespace RBR.UI.MainMenu.Leaderboards
{
	/// <summary>
	/// Loads the five boards around the player once per opening and shows one of them per tab.
	/// </summary>
	public sealed class LeaderboardsPopUpController : UIPopUpController
	{
		/// <summary>
		/// Rows built per opening; the boards are asked for no more entries than this.
		/// </summary>
		private const int ITEMS_COUNT = 10;

		public LeaderboardsPopUpView View;

		private LeaderboardsPopUpModel _model;
		private LeaderboardToggleButton[] _tabs;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			// SingleplayerLongestDistance is also the default branch of GetLeaderboard, so the
			// first tab and the fallback agree.
			_model = new LeaderboardsPopUpModel {ActiveLeaderboardType = StatisticType.SingleplayerLongestDistance};

			// The template stays hidden; the view shows as many clones as the board has entries.
			View.ClonnableItem.gameObject.SetActive(false);
			for (var i = 0; i < ITEMS_COUNT; i++)
			{
				// The rows live in the model so the view can fill them; OnClose destroys them and
				// clears the list.
				_model.LeaderboardPlayerItems.Add(Instantiate(View.ClonnableItem, View.LeaderboardItemsHolder));
			}

			View.Model = _model;

			// Tabs and types are paired by index, so both arrays must keep the same order and
			// length. A shift here would make a tab show another statistic's board.
			_tabs = new[]
			{
				View.SingleplayerMax, View.SingleplayerTotal, View.MultiplayerMax, View.MultiplayerTotal, View.MultiplayerGamesWon
			};
			var types = new[]
			{
				StatisticType.SingleplayerLongestDistance, StatisticType.SingleplayerTotalDistance,
				StatisticType.MultiplayerLongestDistance, StatisticType.MultiplayerTotalDistance, StatisticType.MultiplayerGamesWon
			};
			for (var i = 0; i < _tabs.Length; i++)
			{
				_tabs[i].Type = types[i];
				_tabs[i].Clicked += ShowLeaderboard;
			}

			View.BackButton.onClick.AddListener(Close);

			// The responder receives the finished command, which OnLeaderboardsLoaded casts back
			// to its type.
			AppController.Instance.StateMachine.Execute<GetLeaderboardsCommand>(ITEMS_COUNT)
				.AsyncToken.AddResponder(new Responder<StateCommand>(OnLeaderboardsLoaded));
		}

		/// <summary>
		/// The rows are destroyed and the model forgets them, so a late answer draws nothing.
		/// </summary>
		protected override void OnClose()
		{
			base.OnClose();

			// OnStart subscribes again on every opening, so skipping this would show the board
			// twice per click after a reopen.
			foreach (var tab in _tabs)
			{
				tab.Clicked -= ShowLeaderboard;
			}

			View.BackButton.onClick.RemoveListener(Close);

			foreach (var item in _model.LeaderboardPlayerItems)
			{
				Destroy(item.gameObject);
			}
			_model.LeaderboardPlayerItems.Clear();
		}

		private void OnLeaderboardsLoaded(StateCommand command)
		{
			// The cast holds because this responder is added only to the GetLeaderboardsCommand's
			// token.
			var leaderboards = (GetLeaderboardsCommand) command;

			_model.SingleplayerMaxLeaderboard = leaderboards.SingleplayerMaxLeaderboard;
			_model.SingleplayerTotalLeaderboard = leaderboards.SingleplayerTotalLeaderboard;
			_model.MultiplayerMaxLeaderboard = leaderboards.MultiplayerMaxLeaderboard;
			_model.MultiplayerTotalLeaderboard = leaderboards.MultiplayerTotalLeaderboard;
			_model.MultiplayerGamesWonLeaderboard = leaderboards.MultiplayerGamesWonLeaderboard;
			_model.LeaderboardsLoaded = true;

			// A tab clicked before the answer has already set ActiveLeaderboardType, so that tab's
			// board, not the default one, is shown once the data arrives.
			ShowLeaderboard(_model.ActiveLeaderboardType);
		}

		private void ShowLeaderboard(StatisticType type)
		{
			_model.ActiveLeaderboardType = type;
			// Before OnLeaderboardsLoaded runs, this class has not set any board field yet;
			// LeaderboardsLoaded tells the view whether the data is there.
			_model.ActiveLeaderboard = GetLeaderboard(type);
			_model.SetChanged();
		}

		private List<PlayerLeaderboardEntry> GetLeaderboard(StatisticType type)
		{
			switch (type)
			{
				case StatisticType.SingleplayerTotalDistance:
					return _model.SingleplayerTotalLeaderboard;
				case StatisticType.MultiplayerLongestDistance:
					return _model.MultiplayerMaxLeaderboard;
				case StatisticType.MultiplayerTotalDistance:
					return _model.MultiplayerTotalLeaderboard;
				case StatisticType.MultiplayerGamesWon:
					return _model.MultiplayerGamesWonLeaderboard;
				// This branch covers SingleplayerLongestDistance and any value not listed above.
				default:
					return _model.SingleplayerMaxLeaderboard;
			}
		}

		protected override void OnAndroidBackButtonClicked()
		{
			base.OnAndroidBackButtonClicked();
			Close();
		}
	}
}
