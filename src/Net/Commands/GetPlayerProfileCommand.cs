/*
 * Loads PlayFab account info for the player id given as args[0] and exposes it through Result once
 * the command succeeds; errors fail it through the shared PlayFab error handler.
 */
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Domain;
using UnityEngine;

namespace RBR.Net.Commands
{
    public sealed class GetPlayerProfileCommand : PlayFabCommand
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			PlayFabClientAPI.GetAccountInfo(
				new GetAccountInfoRequest
				{
					PlayFabId = args[0].ToString()
				}, 
				OnGetAccountInfoResult,
				OnPlayFabError);
		}

		public GetAccountInfoResult Result { get; private set; }

		private void OnGetAccountInfoResult(GetAccountInfoResult result)
		{
			Result = result;
			FinishCommand(true);
		}
	}
}
