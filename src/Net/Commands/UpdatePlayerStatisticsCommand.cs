/*
 * Converts typed statistic items into PlayFab statistic updates named by their enum value and
 * sends them all in one request, succeeding when PlayFab confirms.
 */
using RBR.UI;
using System;
using System.Collections.Generic;
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace RBR.Net.Commands
{
	public sealed class UpdatePlayerStatisticsCommand : PlayFabCommand
	{
		private List<PlayFabStatisticItem> _statsList;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			List<StatisticUpdate> statisticList = new List<StatisticUpdate>();

			_statsList = (List<PlayFabStatisticItem>)args[0];

			foreach (var item in _statsList)
			{
				// Items map one to one: a SingleplayerTotalDistance item with value 500 becomes an
				// update named after that enum member, with value 500.
				statisticList.Add(new StatisticUpdate
				{
					StatisticName = item.Type.ToString(),
					Value = item.Value
				});
			}

			PlayFabClientAPI.UpdatePlayerStatistics(
				new UpdatePlayerStatisticsRequest
				{
					Statistics = statisticList,
				}, OnUpdateStatisticsSuccess, OnPlayFabError);
		}

		private void OnUpdateStatisticsSuccess(UpdatePlayerStatisticsResult result)
		{
			UnityEngine.Debug.Log("User statistics updated");
			FinishCommand(true);
		}
	}
}
