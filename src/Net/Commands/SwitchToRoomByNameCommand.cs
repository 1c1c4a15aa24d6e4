/*
 * Moves to the Photon room named in args[0]. It leaves the current room if there is one, rejoins
 * the lobby, and then joins the named room.
 */
using Core.Source.RBR.Net.Commands._Photon;
using UnityEngine;
using PlayFab;
using PlayFab.AuthenticationModels;
using SyroLio.Core;
using RBR.Domain;

namespace RBR.Net.Commands
{
	public sealed class SwitchToRoomByNameCommand : PhotonRoomCommand
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			Game.Id = (string) args[0];
			if (PhotonNetwork.inRoom)
			{
				PhotonNetwork.LeaveRoom();
			}
			else
			{
				// With no room to leave, no left-room callback comes: the named room is joined at once.
				OnJoinedLobby();
			}
		}

		public void OnLeftRoom()
		{
			// Rejoining the lobby is polled from OnScheduledUpdate rather than done in this
			// callback.
			ScheduleUpdate(0.1f);
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			// JoinLobby is issued again on each tick until insideLobby becomes true, then polling
			// stops; the joined-lobby callback then joins the room.
			if (!PhotonNetwork.insideLobby)
			{
				PhotonNetwork.JoinLobby(App.Lobby);
			}
			else
			{
				UnscheduleUpdate();
			}
		}

		public void OnJoinedLobby()
		{
			PhotonNetwork.JoinRoom(Game.Id);
		}

		public void OnPhotonJoinRoomFailed()
		{
			FinishCommand(false);
		}
	}
}
