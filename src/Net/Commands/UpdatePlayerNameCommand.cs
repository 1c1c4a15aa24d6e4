/*
 * Sets the player's PlayFab display name from args[0]. On success it copies the returned name into
 * the local profile, marks the model changed and invokes the args[1] callback.
 */
using PlayFab;
using PlayFab.ClientModels;
using SyroLio.Core;
using UnityEngine;

namespace RBR.Net.Commands
{
	public sealed class UpdatePlayerNameCommand : PlayFabCommand
	{
		private System.Action _callback;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			_callback=(System.Action)args[1];

			PlayFabClientAPI.UpdateUserTitleDisplayName(
				new UpdateUserTitleDisplayNameRequest
				{
					DisplayName = args[0].ToString()
				}, OnDisplayNameUpdateResult, OnPlayFabError);
		}

		private void OnDisplayNameUpdateResult(UpdateUserTitleDisplayNameResult result)
		{
			Debug.Log("Name updated to " + result.DisplayName);
            // Stores the name the server returns, not the requested string.
            MonoSingleton<AppController>.Instance.Model.Profile.Name = result.DisplayName;
            MonoSingleton<AppController>.Instance.Model.SetChanged();
			_callback.SafeInvoke();
			FinishCommand(true);
		}
	}
}
