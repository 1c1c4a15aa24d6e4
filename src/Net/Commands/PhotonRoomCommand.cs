/*
 * Base for commands that end inside a two-player Photon room. Once both players are present, it
 * identifies the owner and the opponent, then loads the opponent's PlayFab profile and equipment
 * into Game. Whichever room callback first sees the second player starts this work. The chain runs
 * the profile lookup, then the user data request, then succeeds; a failure at either step fails
 * the command.
 */
using Core.Source.RBR.Net.Commands._Photon;
using UnityEngine;
using PlayFab;
using PlayFab.AuthenticationModels;
using SyroLio.Core;
using RBR.Domain;
using System;
using System.Linq;
using PlayFab.ClientModels;
using RBR.Net.States;

namespace RBR.Net.Commands
{
	public class PhotonRoomCommand : RBRState
	{
		/// <summary>
		/// Room result shared with subclasses, which set its Id; the rest is filled in as the chain
		/// proceeds.
		/// </summary>
		public GameInfo Game;

		public PhotonRoomCommand()
		{
			Game = new GameInfo();
		}

		public void OnJoinedRoom()
		{
			MonoLog.Log(MonoLogChannel.Debug, string.Format("Joined to room {0}, players inside:{1}", PhotonNetwork.room.Name, PhotonNetwork.room.PlayerCount));
			// The player who joins second sees two players here; the first player waits for
			// OnPhotonPlayerConnected instead.
			if (PhotonNetwork.room.PlayerCount == 2)
			{
				ProcessRoom();
			}
		}

		public void OnPhotonPlayerConnected(PhotonPlayer player)
		{
			Debug.Log("Player userId: " + player.UserId + ", Id:" + player.ID + ", playfabid:" + player.CustomProperties["playfabid"]);
			Debug.Log("OnPhotonPlayerConnected() is connected to room");
			if (PhotonNetwork.room.PlayerCount == 2)
			{
				ProcessRoom();
			}
		}

		public void ProcessRoom()
		{
			// The owner is the master client's playfabid property; First throws if no listed
			// player has the master client id.
			Game.OwnerId = PhotonNetwork.playerList.First(item => item.ID == PhotonNetwork.room.MasterClientId).CustomProperties["playfabid"].ToString();
			foreach (var player in PhotonNetwork.playerList)
			{
				string opponentId = player.CustomProperties["playfabid"].ToString();
				// The local player is skipped, so with two players exactly one profile request is
				// made.
				if (!MonoSingleton<AppController>.Instance.Model.Profile.Id.Equals(opponentId))
				{
					MonoLog.Log(MonoLogChannel.Debug, string.Format("Opponent {0}", player.CustomProperties["playfabid"]));
					MonoSingleton<AppController>.Instance.StateMachine
						.Execute<GetPlayerProfileCommand>(opponentId)
						.AsyncToken
						.AddResponder(new Responder<StateCommand>(OnGetPlayerProfileResult, OnGetPlayerProfileFault));
				}
			}
		}

		private void OnGetPlayerProfileResult(StateCommand stateCommand)
		{
			GetPlayerProfileCommand command = (GetPlayerProfileCommand)stateCommand;
			PersonProfile personProfile = new PersonProfile(command.Result.AccountInfo.PlayFabId);
			personProfile.Name = command.Result.AccountInfo.TitleInfo.DisplayName;
			Game.Opponent = personProfile;
			// True when the master client's playfabid matches the local profile id.
			Game.IsOwner = Game.OwnerId == MonoSingleton<AppController>.Instance.Model.Profile.Id;

			PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId = Game.Opponent.Id }, OnGetUserDataSuccess, OnGetUserDataFault);
		}

		private void OnGetUserDataSuccess(GetUserDataResult result)
		{
			// A missing key leaves the opponent's default; a stored name that is not a member of
			// the enum makes Enum.Parse throw.
			if (result.Data.ContainsKey(PlayerDataType.EquippedBodyType.ToString()))
			{
				Game.Opponent.EquippedBodyType = (BodyType) Enum.Parse(typeof(BodyType), result.Data[PlayerDataType.EquippedBodyType.ToString()].Value);
			}

			if (result.Data.ContainsKey(PlayerDataType.EquippedHeadType.ToString()))
			{
				Game.Opponent.EquippedHeadType = (HeadType) Enum.Parse(typeof(HeadType), result.Data[PlayerDataType.EquippedHeadType.ToString()].Value);
			}

			FinishCommand(true);
		}
		
		private void OnGetPlayerProfileFault(StateCommand stateCommand)
		{
			MonoLog.Log(MonoLogChannel.Error, "Unable to get opponent profile");
			FinishCommand(false);
		}

		private void OnGetUserDataFault(PlayFabError obj)
		{
			MonoLog.Log(MonoLogChannel.Error, "Unable to get opponent user data");
			FinishCommand(false);
		}
	}
}
