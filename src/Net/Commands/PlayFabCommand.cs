/*
 * Shared PlayFab error handler: it logs the error code, HTTP status and message, then finishes the
 * command as failed.
 */
using SyroLio.Core;
using PlayFab;
using PlayFab.Json;
using UnityEngine;

namespace RBR.Net.Commands
{
    public abstract class PlayFabCommand : StateCommand
	{
		protected virtual void OnPlayFabError(PlayFabError error)
		{
			Debug.LogError(error.Error + " " + error.HttpCode + "  " + error.ErrorMessage);

			FinishCommand(false);
		}
	}
}
