/*
 * Match record whose Id is a fresh GUID string for each new instance, alongside the owner id, the
 * opponent's profile and flags for owner and winner.
 */
using System;

namespace RBR.Domain
{
	public sealed class GameInfo
	{
		public string Id;
		public string OwnerId;
		public PersonProfile Opponent;

		public bool IsOwner { get; set; }
		public bool IsWinner { get; set; }

		public GameInfo()
		{
			Id = Guid.NewGuid().ToString();
		}
	}
}
