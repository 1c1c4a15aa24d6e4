/*
 * Links the signed-in Facebook account to the current PlayFab account using the current access
 * token. When Facebook is not logged in, the command fails at once without sending a request.
 */
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using RBR.Domain;
using RBR.Net.Messages;
using RBR.UI;

namespace RBR.Net.Commands
{
	public sealed class LinkFacebookAccountCommand : PlayFabCommand
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			if (Facebook.Unity.FB.IsLoggedIn)
			{
				PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest
				{
					AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString,
				}, OnLinkSuccess, OnPlayFabError);
			}
			else
			{
				FinishCommand(false);
			}
		}

		private void OnLinkSuccess(LinkFacebookAccountResult obj)
		{
			FinishCommand(true);
		}
	}
}
