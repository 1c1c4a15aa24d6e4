using ExitGames.Client.Photon;
using SyroLio.Core;

namespace RBR.Net.States
{
	/// <summary>
	/// Connects to Photon as the logged-in player, then goes online.
	/// </summary>
	public sealed class RBRConnectState : RBRState
	{
		private const string GAME_VERSION = "1.0";

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			// PhotonRoomCommand reads the opponent's PlayFab id from this property.
			PhotonNetwork.SetPlayerCustomProperties(new Hashtable
			{
				{ "playfabid", MonoSingleton<AppController>.Instance.Model.Profile.Id }
			});

			// After a relog the client is still connected, and OnConnectedToMaster does not come again.
			if (PhotonNetwork.connectedAndReady)
			{
				App.StateMachine.ApplyState<RBROnlineState>();
				return;
			}

			PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
		}

		private void OnConnectedToMaster()
		{
			App.StateMachine.ApplyState<RBROnlineState>();
		}
	}
}
