/*
 * Joins a random open Photon room, or creates a visible two-player room named by Game.Id when none
 * is available. Room creation reports the name through the args[0] callback. The command finishes
 * through the inherited two-player handling, or fails if creation fails.
 */
using System;
using Core.Source.RBR.Net.Commands._Photon;
using SyroLio.Core;
using UnityEngine;

namespace RBR.Net.Commands
{
	public sealed class JoinOrCreateRoomCommand : PhotonRoomCommand
	{
		private Action<string> _roomCreateAction;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			_roomCreateAction = (Action<string>) args[0];
			PhotonNetwork.JoinRandomRoom();
		}

		public void OnPhotonRandomJoinFailed()
		{
			Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(Game.Id,new RoomOptions { MaxPlayers = 2, PublishUserId = true, IsVisible = true, IsOpen = true}, null);");
			// IsVisible true, unlike the private variant, lets later random joins find this room.
			PhotonNetwork.CreateRoom(Game.Id,new RoomOptions { MaxPlayers = 2, PublishUserId = true, IsVisible = true, IsOpen = true}, null);
		}
		private void OnCreatedRoom()
		{
			MonoLog.Log(MonoLogChannel.Debug,string.Format("Public room created with name:  {0}",PhotonNetwork.room.Name));
			_roomCreateAction(Game.Id);
		}

		private void OnPhotonCreateRoomFailed()
		{
			MonoLog.Log(MonoLogChannel.Debug, "Public room failed to create");
			FinishCommand(false);
		}
	}
}
