/*
 * Joins an existing Photon room named in args[0] and stores that name in Game.Id; success comes
 * through the inherited two-player handling, and a failed join fails the command.
 */
using Core.Source.RBR.Net.Commands._Photon;
using UnityEngine;
using PlayFab;
using PlayFab.AuthenticationModels;
using SyroLio.Core;
using RBR.Domain;

namespace RBR.Net.Commands
{
	public sealed class JoinToRoomByNameCommand :PhotonRoomCommand
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			Game.Id = (string) args[0];
			PhotonNetwork.JoinRoom(Game.Id);
		}

		public void OnPhotonJoinRoomFailed()
		{
			Debug.Log("OnPhotonJoinRoomFailed() was called by PUN.");
			FinishCommand(false);
		}
	}
}
