/*
 * Joins the Photon lobby named by App.Lobby and succeeds when the joined-lobby callback arrives.
 */
using RBR.Net.States;

namespace RBR.Net.Commands
{
	public sealed class JoinToLobbyCommand : RBRState
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			PhotonNetwork.JoinLobby(App.Lobby);
		}
		private void OnJoinedLobby() 
		{
			FinishCommand(true);
		}
	}
}
