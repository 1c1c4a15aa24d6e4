// Stand-in for the PlayFab client SDK (a game's server): an in-memory title. These are the SDK's request, result and
// model classes (public fields, as the SDK has them), only the ones the game and the title use.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.SharedModels
{
	public class PlayFabResultCommon
	{
		/// <summary>The customData the call was made with.</summary>
		public object CustomData;
	}
}

// The game imports these two namespaces without using them; a namespace of a referenced assembly exists only if it
// holds a type, so each holds one of its SDK types.
namespace PlayFab.Json
{
	public static class PlayFabSimpleJson
	{
	}
}

namespace PlayFab.AuthenticationModels
{
	public class EntityKey
	{
	}
}

namespace PlayFab.ClientModels
{
	public enum UserDataPermission
	{
		Private,
		Public
	}

	// Logins and accounts

	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetPlayerProfile;
		public bool GetUserVirtualCurrency;
		public bool GetUserInventory;
		public bool GetUserData;
	}

	public class GetPlayerCombinedInfoResultPayload
	{
		public PlayerProfileModel PlayerProfile;
		public Dictionary<string, int> UserVirtualCurrency;
		public List<ItemInstance> UserInventory;
		public Dictionary<string, UserDataRecord> UserData;
	}

	public class PlayerProfileModel
	{
		public string PlayerId;
		public string DisplayName;
	}

	public class LoginWithCustomIDRequest
	{
		public string TitleId;
		public string CustomId;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithPlayFabRequest
	{
		public string TitleId;
		public string Username;
		public string Password;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithFacebookRequest
	{
		public string AccessToken;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public string SessionTicket;
		public bool NewlyCreated;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class RegisterPlayFabUserRequest
	{
		public string TitleId;
		public string Username;
		public string Email;
		public string Password;
		public string DisplayName;
		public bool? RequireBothUsernameAndEmail;
	}

	public class RegisterPlayFabUserResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public string SessionTicket;
		public string Username;
	}

	public class AddUsernamePasswordRequest
	{
		public string Username;
		public string Email;
		public string Password;
	}

	public class AddUsernamePasswordResult : PlayFabResultCommon
	{
		public string Username;
	}

	public class LinkFacebookAccountRequest
	{
		public string AccessToken;
	}

	public class LinkFacebookAccountResult : PlayFabResultCommon
	{
	}

	public class GetAccountInfoRequest
	{
		public string PlayFabId;
	}

	public class GetAccountInfoResult : PlayFabResultCommon
	{
		public UserAccountInfo AccountInfo;
	}

	public class UserAccountInfo
	{
		public string PlayFabId;
		public string Username;
		public DateTime Created;
		public UserTitleInfo TitleInfo;
		public UserFacebookInfo FacebookInfo;
	}

	public class UserTitleInfo
	{
		public string DisplayName;
	}

	public class UserFacebookInfo
	{
		public string FacebookId;
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon
	{
		public string DisplayName;
	}

	// Player data

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	public class GetUserDataRequest
	{
		public string PlayFabId;
		public List<string> Keys;
	}

	public class GetUserDataResult : PlayFabResultCommon
	{
		public Dictionary<string, UserDataRecord> Data;
		public uint DataVersion;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public List<string> KeysToRemove;
		public UserDataPermission? Permission;
	}

	public class UpdateUserDataResult : PlayFabResultCommon
	{
		public uint DataVersion;
	}

	// Catalog, inventory and virtual currency

	public class CatalogItem
	{
		public string ItemId;
		public string ItemClass;
		public string CatalogVersion;
		public string DisplayName;
		public Dictionary<string, uint> VirtualCurrencyPrices;
		public List<string> Tags;
		/// <summary>JSON text.</summary>
		public string CustomData;
	}

	public class ItemInstance
	{
		public string ItemId;
		public string ItemInstanceId;
		public string ItemClass;
		public string CatalogVersion;
		public string DisplayName;
		public DateTime? PurchaseDate;
		public string UnitCurrency;
		public uint UnitPrice;
	}

	public class GetCatalogItemsRequest
	{
		public string CatalogVersion;
	}

	public class GetCatalogItemsResult : PlayFabResultCommon
	{
		public List<CatalogItem> Catalog;
	}

	public class GetUserInventoryRequest
	{
	}

	public class GetUserInventoryResult : PlayFabResultCommon
	{
		public List<ItemInstance> Inventory;
		public Dictionary<string, int> VirtualCurrency;
	}

	public class PurchaseItemRequest
	{
		public string CatalogVersion;
		public string ItemId;
		public int Price;
		public string VirtualCurrency;
	}

	public class PurchaseItemResult : PlayFabResultCommon
	{
		public List<ItemInstance> Items;
	}

	public class AddUserVirtualCurrencyRequest
	{
		public int Amount;
		public string VirtualCurrency;
	}

	public class SubtractUserVirtualCurrencyRequest
	{
		public int Amount;
		public string VirtualCurrency;
	}

	public class ModifyUserVirtualCurrencyResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public string VirtualCurrency;
		public int BalanceChange;
		public int Balance;
	}

	// Title data, statistics and leaderboards

	public class GetTitleDataRequest
	{
		public List<string> Keys;
	}

	public class GetTitleDataResult : PlayFabResultCommon
	{
		public Dictionary<string, string> Data;
	}

	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
	}

	public class UpdatePlayerStatisticsRequest
	{
		public List<StatisticUpdate> Statistics;
	}

	public class UpdatePlayerStatisticsResult : PlayFabResultCommon
	{
	}

	public class GetLeaderboardAroundPlayerRequest
	{
		public string PlayFabId;
		public string StatisticName;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardAroundPlayerResult : PlayFabResultCommon
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		public int Position;
	}
}
