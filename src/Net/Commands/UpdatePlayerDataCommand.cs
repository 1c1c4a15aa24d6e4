/*
 * Writes a list of typed key-value items to the player's PlayFab user data as public entries, then
 * runs the callback from args[1] and succeeds.
 */
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using RBR.Domain;
using RBR.UI;
using UnityEngine;

namespace RBR.Net.Commands
{
    public sealed class UpdatePlayerDataCommand : PlayFabCommand
	{
		private event Action OnPlayerDataUpdated;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			List<PlayFabPlayerDataItem> playerDataList = (List<PlayFabPlayerDataItem>)args[0];
			OnPlayerDataUpdated = (Action)args[1];

			Dictionary<string, string> playerData = new Dictionary<string, string>();
			foreach (var item in playerDataList)
			{
				// Keys are the enum names; two items with the same DataType make Add throw before
				// any request is sent.
				playerData.Add(item.DataType.ToString(), item.Value);
			}

			PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest
			{
				Data = playerData,
				Permission = UserDataPermission.Public
			}, OnUpdateDataSuccess, OnPlayFabError);
		}

		private void OnUpdateDataSuccess(UpdateUserDataResult obj)
		{
			OnPlayerDataUpdated.SafeInvoke();
			FinishCommand(true);
		}
	}
}
