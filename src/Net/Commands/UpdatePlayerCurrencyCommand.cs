/*
 * Adds to or subtracts from the player's PlayFab virtual currency, with an optional waiting popup.
 * The arguments are the amount, a callback and the popup flag. On success, the local profile's
 * coins change by the amount the server reports, the model is marked changed, and the callback
 * runs. The popup is destroyed when the command releases its resources.
 */
using System;
using PlayFab;
using PlayFab.Json;
using PlayFab.ClientModels;
using SyroLio.Core;
using UnityEngine;

namespace RBR.Net.Commands
{
	public sealed class UpdatePlayerCurrencyCommand : PlayFabCommand
	{
		private GameObject _pleaseWaitPopupGo = null;
		private event Action OnCoinsChanged;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			int amount = (int) args[0];
			OnCoinsChanged = (Action) args[1];
			bool showWaitingPopup = (bool) args[2];

			if (showWaitingPopup)
			{
				_pleaseWaitPopupGo = MonoBehaviour.Instantiate(Resources.Load("UI/WaitingPopUp") as GameObject);
			}
			
			// The sign picks the call: 25 adds 25, and -25 subtracts 25; zero takes the subtract
			// branch with an amount of 0.
			if (amount > 0)
			{
				PlayFabClientAPI.AddUserVirtualCurrency(
					new AddUserVirtualCurrencyRequest()
					{
						Amount = amount, VirtualCurrency = "CO"
					},
					OnUpdateCurrencySuccess,
					OnPlayFabError);
			}
			else
			{
				PlayFabClientAPI.SubtractUserVirtualCurrency(
					new SubtractUserVirtualCurrencyRequest()
					{
						Amount = -amount,
						VirtualCurrency = "CO"
					},
					OnUpdateCurrencySuccess,
					OnPlayFabError);
			}
		}

		private void OnUpdateCurrencySuccess(ModifyUserVirtualCurrencyResult result)
		{
			// Uses BalanceChange from the response, not the requested amount.
			MonoSingleton<AppController>.Instance.Model.Profile.Coins += result.BalanceChange;
			MonoSingleton<AppController>.Instance.Model.SetChanged();
			
			Debug.Log($"User balance updated for {result.BalanceChange} coins. Current balance: {result.Balance}");
			
			OnCoinsChanged.SafeInvoke();
			
			FinishCommand(true);
		}
		
		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			if (_pleaseWaitPopupGo != null)
			{
				MonoBehaviour.Destroy(_pleaseWaitPopupGo);
			}
		}
	}
}
