/*
 * Creates a hidden two-player Photon room named by Game.Id and reports that name through the
 * callback passed as args[0]. If creation fails, the command finishes as failed.
 */
using System;
using SyroLio.Core;
using UnityEngine;

namespace RBR.Net.Commands
{
	public sealed class CreatePrivateRoomCommand : PhotonRoomCommand
	{
		private Action<string> _roomCreateAction;

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			_roomCreateAction = (Action<string>) args[0];
			PhotonNetwork.CreateRoom(Game.Id,new RoomOptions { MaxPlayers = 2, PublishUserId = true, IsVisible = false, IsOpen = true}, null);
		}

		private void OnCreatedRoom()
		{
			MonoLog.Log(MonoLogChannel.Debug,string.Format("Private room created with name:  {0}",PhotonNetwork.room.Name));
			// The command does not finish here; it completes later through the inherited
			// two-player room handling.
			_roomCreateAction(Game.Id);
		}

		private void OnPhotonCreateRoomFailed()
		{
			MonoLog.Log(MonoLogChannel.Debug, "Private room failed to create");
			FinishCommand(false);
		}
	}
}
