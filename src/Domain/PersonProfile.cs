/*
 * Observable, serializable player profile holding identity, coins, stats, equipped body and head,
 * Facebook requests and unlocked item ids. Its constructors build an empty profile, one from a
 * PlayFab player profile, one from a bare id, or one with a starting coin count; field
 * initializers create both lists in every case.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PlayFab.ClientModels;
using RBR.UI.MainMenu.CoinShop;

namespace RBR.Domain
{
	[System.Serializable]
	public sealed class PersonProfile : Observable
	{
		public string Id;
		public int Coins;
		public int StarsCount;
		public int TotalJumps;
		public int DistanceRun;
		public int TotalGames;
		public int GamesPlayedFromLastRate;
		public string Name;
		public bool IsLoggedInWithFacebook;
		
		public BodyType EquippedBodyType;
		public HeadType EquippedHeadType;
		
		public List<FacebookRequestInfo> FacebookRequests = new List<FacebookRequestInfo>();
		public List<string> UnlockedItemIds = new List<string>();

		public PersonProfile()
		{
		}

		public PersonProfile(PlayerProfileModel playerProfile)
		{
			Id = playerProfile.PlayerId;
			Name = playerProfile.DisplayName;
		}

		public PersonProfile(string id)
		{
			Id = id;
			// An id of "42" gives the name "Player 42".
			Name = "Player " + id;
		}
		
		public PersonProfile(int coins)
		{
			// This constructor sets no Id or Name; AppModel.Default uses it with 1000 coins, which
			// also gives the standard boy body and standard head.
			Coins = coins;
			
			EquippedBodyType = BodyType.BoyStandard;
			EquippedHeadType = HeadType.Standard;
		}
	}
}
