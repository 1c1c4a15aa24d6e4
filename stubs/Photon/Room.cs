// Stand-in for Photon PUN classic (a game's server): rooms, players, options and the property Hashtable.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object value) ? value : null; }
			set { base[key] = value; }
		}
	}
}

public class RoomInfo
{
	private readonly int _playerCount;

	internal RoomInfo(string name, byte maxPlayers, bool isOpen, bool isVisible, Hashtable customProperties)
	{
		Name = name;
		MaxPlayers = maxPlayers;
		IsOpen = isOpen;
		IsVisible = isVisible;
		Merge(CustomProperties, customProperties);
	}

	/// <summary>A copy as the lobby lists it.</summary>
	internal RoomInfo(Room room) : this(room.Name, room.MaxPlayers, room.IsOpen, room.IsVisible, room.CustomProperties)
	{
		_playerCount = room.PlayerCount;
	}

	public string Name { get; }
	public virtual int PlayerCount => _playerCount;
	public byte MaxPlayers { get; }
	public bool IsOpen { get; protected set; }
	public bool IsVisible { get; protected set; }
	public Hashtable CustomProperties { get; } = new Hashtable();

	/// <summary>Sets the changed keys; a null value removes its key, as Photon does.</summary>
	internal static void Merge(Hashtable target, Hashtable changes)
	{
		if (changes == null)
		{
			return;
		}
		foreach (KeyValuePair<object, object> change in changes)
		{
			if (change.Value == null)
			{
				target.Remove(change.Key);
			}
			else
			{
				target[change.Key] = change.Value;
			}
		}
	}
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
	private int _nextActorId = 1;

	internal Room(string name, RoomOptions options)
		: base(name, options.MaxPlayers, options.IsOpen, options.IsVisible, options.CustomRoomProperties)
	{
	}

	public override int PlayerCount => Players.Count;

	/// <summary>The creator, then the lowest actor id left when the master leaves.</summary>
	public int MasterClientId { get; private set; }

	public new bool IsOpen
	{
		get { return base.IsOpen; }
		set { base.IsOpen = value; PhotonNetwork.RoomsChanged(); }
	}

	public new bool IsVisible
	{
		get { return base.IsVisible; }
		set { base.IsVisible = value; PhotonNetwork.RoomsChanged(); }
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		Merge(CustomProperties, propertiesToSet);
		PhotonNetwork.RoomsChanged();
	}

	internal void Add(PhotonPlayer player)
	{
		player.ID = _nextActorId++;
		player.Room = this;
		if (Players.Count == 0)
		{
			MasterClientId = player.ID;
		}
		Players.Add(player);
		PhotonNetwork.RoomsChanged();
	}

	internal void Remove(PhotonPlayer player)
	{
		Players.Remove(player);
		player.Room = null;
		if (Players.Count == 0)
		{
			PhotonNetwork.Rooms.Remove(this);
		}
		else if (MasterClientId == player.ID)
		{
			MasterClientId = Players.Min(p => p.ID);
		}
		PhotonNetwork.RoomsChanged();
	}
}

public class PhotonPlayer
{
	internal Room Room;

	/// <summary>Set for the other player's client, which the host drives.</summary>
	internal PhotonRemotePlayer Remote;

	internal PhotonPlayer()
	{
	}

	/// <summary>The actor id in the room (1, 2, ... in join order); -1 outside a room.</summary>
	public int ID { get; internal set; } = -1;
	public string NickName { get; set; } = "";
	public string UserId { get; internal set; }
	public bool IsMasterClient => Room != null && Room.MasterClientId == ID;
	public Hashtable CustomProperties { get; } = new Hashtable();

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		RoomInfo.Merge(CustomProperties, propertiesToSet);
	}

	public override string ToString()
	{
		return "#" + ID + " '" + NickName + "'";
	}
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsVisible = true;
	public bool IsOpen = true;
	public bool PublishUserId;
	public Hashtable CustomRoomProperties;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public enum ReceiverGroup
{
	Others = 0,
	All = 1,
	MasterClient = 2
}

public class RaiseEventOptions
{
	public static readonly RaiseEventOptions Default = new RaiseEventOptions();

	public ReceiverGroup Receivers;
}
