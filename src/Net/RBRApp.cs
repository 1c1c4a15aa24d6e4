using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SyroLio.Core;
using RBR.Net.Commands;
using RBR.Net.Messages;
using UnityEngine;

namespace RBR.Net
{
	/// <summary>
	/// The Photon client. Network states and room commands run on its own state machine, so they are components on
	/// its GameObject and receive PUN's callbacks. Messages to the opponent travel as Photon events; message objects
	/// as JSON strings.
	/// </summary>
	public sealed class RBRApp : MonoSingleton<RBRApp>, IStateMachineContainer
	{
		public const byte JUMP_EVENT = 1;
		public const byte DIE_EVENT = 2;
		/// <summary>Content: a PowerUpMessage as JSON.</summary>
		public const byte POWER_UP_EVENT = 3;
		public const byte READY_EVENT = 4;
		/// <summary>Content: a StartGameMessage as JSON.</summary>
		public const byte RUN_EVENT = 5;

		/// <summary>
		/// The room custom property, seen in the lobby, that announces a public game.
		/// </summary>
		public const string GAME_PROPERTY = "game";

		public readonly StateMachine StateMachine;

		/// <summary>
		/// Games already announced to this player, its own included, so each is announced once.
		/// </summary>
		private readonly HashSet<string> _knownGames = new HashSet<string>();

		public event Action Jumped;
		public event Action Dead;
		public event Action<PowerUpMessage> PowerUpApplied;
		public event Action OpponentReady;
		public event Action<StartGameMessage> StartScheduled;
		public event Action<string> MultiplayerGameCreated;

		public RBRApp()
		{
			StateMachine = new StateMachine(this);
		}

		public TypedLobby Lobby { get; } = TypedLobby.Default;

		/// <summary>
		/// Whether the local runner died in the current race.
		/// </summary>
		public bool IsDead { get; set; }

		public GameObject GameObject => gameObject;

		public void Next(StateCommand previousState)
		{
		}

		public StateCommand JoinRoomByName(string roomName)
		{
			return StateMachine.Execute<JoinToRoomByNameCommand>(roomName);
		}

		public StateCommand CreateRoom(Action<string> onCreated)
		{
			return StateMachine.Execute<CreatePrivateRoomCommand>(onCreated);
		}

		public StateCommand JoinOrCreateRandomRoom(Action<string> onCreated)
		{
			return StateMachine.Execute<JoinOrCreateRoomCommand>(onCreated);
		}

		public StateCommand SwitchToRoomByName(string roomName)
		{
			return StateMachine.Execute<SwitchToRoomByNameCommand>(roomName);
		}

		/// <summary>
		/// Announces the public game in the current room to the players in the lobby.
		/// </summary>
		public void CreateMultiplayerGame(string roomName)
		{
			_knownGames.Add(roomName);
			PhotonNetwork.room.SetCustomProperties(new Hashtable { { GAME_PROPERTY, roomName } });
		}

		public void Jump()
		{
			Send(JUMP_EVENT, null);
		}

		/// <summary>
		/// Tells the opponent that the local runner died. Dead is only raised for the opponent's death.
		/// </summary>
		public void Die()
		{
			IsDead = true;
			Send(DIE_EVENT, null);
		}

		public void ApplyPowerUp(PowerUpMessage message)
		{
			Send(POWER_UP_EVENT, JsonUtility.ToJson(message));
		}

		public void Ready()
		{
			Send(READY_EVENT, null);
		}

		public void Run(StartGameMessage message)
		{
			Send(RUN_EVENT, JsonUtility.ToJson(message));
		}

		private void Send(byte eventCode, string content)
		{
			PhotonNetwork.RaiseEvent(eventCode, content, true, RaiseEventOptions.Default);
		}

		private void OnEnable()
		{
			PhotonNetwork.OnEventCall += OnEvent;
		}

		private void OnDisable()
		{
			PhotonNetwork.OnEventCall -= OnEvent;
		}

		private void OnEvent(byte eventCode, object content, int senderId)
		{
			switch (eventCode)
			{
				case JUMP_EVENT:
					Jumped.SafeInvoke();
					break;
				case DIE_EVENT:
					Dead.SafeInvoke();
					break;
				case POWER_UP_EVENT:
					PowerUpApplied.SafeInvoke(JsonUtility.FromJson<PowerUpMessage>((string) content));
					break;
				case READY_EVENT:
					OpponentReady.SafeInvoke();
					break;
				case RUN_EVENT:
					StartScheduled.SafeInvoke(JsonUtility.FromJson<StartGameMessage>((string) content));
					break;
			}
		}

		/// <summary>
		/// PUN callback for lobby members: announces each open public game that has room for a player.
		/// </summary>
		private void OnReceivedRoomListUpdate()
		{
			foreach (var room in PhotonNetwork.GetRoomList())
			{
				object game;
				if (room.IsOpen && room.PlayerCount < room.MaxPlayers
					&& room.CustomProperties.TryGetValue(GAME_PROPERTY, out game) && _knownGames.Add((string) game))
				{
					MultiplayerGameCreated.SafeInvoke((string) game);
				}
			}
		}
	}
}
