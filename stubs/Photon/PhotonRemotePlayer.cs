// Stand-in for the other player's Photon PUN client: the host drives it in the same in-memory server (not a PUN type).
using System;
using ExitGames.Client.Photon;
using UnityEngine;

public sealed class PhotonRemotePlayer
{
	private readonly PhotonPlayer _player = new PhotonPlayer();
	private Room _room;

	/// <summary>The player's custom property "playfabid" is set, as the game sets its own.</summary>
	public PhotonRemotePlayer(string nickName, string playfabId)
	{
		_player.NickName = nickName;
		_player.UserId = playfabId;
		_player.Remote = this;
		_player.CustomProperties["playfabid"] = playfabId;
	}

	/// <summary>Events the local player raised in this player's room.</summary>
	public event Action<byte, object> EventReceived;

	public string RoomName => _room?.Name;

	/// <summary>Empties the in-memory server and disconnects the local client (for tests).</summary>
	public static void Reset() => PhotonNetwork.ResetServer();

	/// <summary>Creates an open two-player room with these custom properties; false if this player is in a room or the name is taken.</summary>
	public bool CreateRoom(string roomName, bool isVisible, Hashtable properties = null)
	{
		if (_room != null || PhotonNetwork.FindRoom(roomName) != null)
		{
			return false;
		}
		Room created = new Room(roomName, new RoomOptions { MaxPlayers = 2, IsVisible = isVisible, PublishUserId = true });
		if (properties != null)
		{
			created.SetCustomProperties(properties);
		}
		PhotonNetwork.Rooms.Add(created);
		Enter(created);
		return true;
	}

	/// <summary>Joins a room that exists, is open and has space; the local player in it gets OnPhotonPlayerConnected.</summary>
	public bool JoinRoom(string roomName)
	{
		Room found = PhotonNetwork.FindRoom(roomName);
		if (_room != null || PhotonNetwork.JoinError(found) != null)
		{
			return false;
		}
		Enter(found);
		PhotonNetwork.PostToRoom(found, () => PhotonNetwork.Send("OnPhotonPlayerConnected", _player));
		return true;
	}

	public void LeaveRoom()
	{
		if (_room == null)
		{
			return;
		}
		Room left = _room;
		_room = null;
		left.Remove(_player);
		PhotonNetwork.PostToRoom(left, () => PhotonNetwork.Send("OnPhotonPlayerDisconnected", _player));
	}

	/// <summary>Sends an event to the local player if it is in this player's room (OnEventCall, senderId = this player's actor id).</summary>
	public void RaiseEvent(byte eventCode, object content)
	{
		if (_room != null)
		{
			int senderId = _player.ID;
			PhotonNetwork.PostToRoom(_room, () => PhotonNetwork.OnEventCall?.Invoke(eventCode, content, senderId));
		}
	}

	internal void Receive(Room room, byte eventCode, object content)
	{
		Engine.Post(() =>
		{
			if (_room == room)
			{
				EventReceived?.Invoke(eventCode, content);
			}
		});
	}

	private void Enter(Room room)
	{
		room.Add(_player);
		_room = room;
	}
}
