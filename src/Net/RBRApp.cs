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
		public const byte JumpEventCode = 1;
		public const byte DieEventCode = 2;
		/// <summary>Content: a PowerUpMessage as JSON.</summary>
		public const byte PowerUpEventCode = 3;
		public const byte ReadyEventCode = 4;
		/// <summary>Content: a StartGameMessage as JSON.</summary>
		public const byte RunEventCode = 5;

		/// <summary>
		/// The room custom property, seen in the lobby, that announces a public game.
		/// </summary>
		public const string GameProperty = "game";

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
			PhotonNetwork.room.SetCustomProperties(new Hashtable { { GameProperty, roomName } });
		}

		public void Jump()
		{
			Send(JumpEventCode, null);
		}

		/// <summary>
		/// Tells the opponent that the local runner died. Dead is only raised for the opponent's death.
		/// </summary>
		public void Die()
		{
			IsDead = true;
			Send(DieEventCode, null);
		}

		public void ApplyPowerUp(PowerUpMessage message)
		{
			Send(PowerUpEventCode, JsonUtility.ToJson(message));
		}

		public void Ready()
		{
			Send(ReadyEventCode, null);
		}

		public void Run(StartGameMessage message)
		{
			Send(RunEventCode, JsonUtility.ToJson(message));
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
				case JumpEventCode:
					Jumped.SafeInvoke();
					break;
				case DieEventCode:
					Dead.SafeInvoke();
					break;
				case PowerUpEventCode:
					PowerUpApplied.SafeInvoke(JsonUtility.FromJson<PowerUpMessage>((string) content));
					break;
				case ReadyEventCode:
					OpponentReady.SafeInvoke();
					break;
				case RunEventCode:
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
					&& room.CustomProperties.TryGetValue(GameProperty, out game) && _knownGames.Add((string) game))
				{
					MultiplayerGameCreated.SafeInvoke((string) game);
				}
			}
		}
	}
}
