using System;
using System.Collections.Generic;
using SyroLio.Core;
using RBR.Net.Commands;
using RBR.UI;

namespace RBR.Net
{
	/// <summary>
	/// The game's calls to its PlayFab backend. Each runs one command in RBR.Net.Commands on AppController's state machine.
	/// </summary>
	public sealed class RBRWebServerGateway : MonoSingleton<RBRWebServerGateway>
	{
		public event Action OnCoinsChanged;
		public event Action OnPlayerDataUpdated;

		private static StateMachine StateMachine => MonoSingleton<AppController>.Instance.StateMachine;

		/// <summary>
		/// Adds a positive amount to the player's coins and subtracts any other.
		/// </summary>
		public void UpdatePlayerCoins(int amount, bool showWaitingPopup)
		{
			StateMachine.Execute<UpdatePlayerCurrencyCommand>(amount, (Action) (() => OnCoinsChanged.SafeInvoke()), showWaitingPopup);
		}

		public void UpdatePlayerStatistics(List<PlayFabStatisticItem> statistics)
		{
			StateMachine.Execute<UpdatePlayerStatisticsCommand>(statistics);
		}

		public void UpdatePlayerName(string name, Action onDone)
		{
			StateMachine.Execute<UpdatePlayerNameCommand>(name, onDone);
		}

		public void LinkFacebookAccount()
		{
			StateMachine.Execute<LinkFacebookAccountCommand>();
		}

		public void UpdatePlayerData(List<PlayFabPlayerDataItem> items)
		{
			StateMachine.Execute<UpdatePlayerDataCommand>(items, (Action) (() => OnPlayerDataUpdated.SafeInvoke()));
		}
	}
}
