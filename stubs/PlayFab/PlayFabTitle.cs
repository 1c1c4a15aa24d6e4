// Stand-in for the PlayFab client SDK (a game's server): an in-memory title. This file holds the title's state (accounts,
// the signed-in session, and the catalog and title data read from Title.json) and the host/test extras; not an SDK type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using PlayFab.ClientModels;

namespace PlayFab
{
	/// <summary>One account of the title. Tests read it through PlayFabTitle.Players.</summary>
	public sealed class PlayFabAccount
	{
		internal readonly Dictionary<string, int> Currencies = new Dictionary<string, int>();
		internal readonly List<ItemInstance> Items = new List<ItemInstance>();
		internal readonly Dictionary<string, UserDataRecord> Records = new Dictionary<string, UserDataRecord>();
		internal readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
		internal readonly DateTime Created = DateTime.UtcNow;
		internal string Password;
		internal string Email;
		internal uint DataVersion;

		internal PlayFabAccount(string playFabId)
		{
			PlayFabId = playFabId;
		}

		public string PlayFabId { get; }
		public string DisplayName { get; internal set; }
		public string Username { get; internal set; }
		public string CustomId { get; internal set; }
		public string FacebookId { get; internal set; }
		public int Coins => Currencies.GetValueOrDefault(PlayFabTitle.CoinsCurrency);
		public IEnumerable<string> Inventory => Items.Select(item => item.ItemId);
		public IReadOnlyDictionary<string, string> Data => Records.ToDictionary(pair => pair.Key, pair => pair.Value.Value);
		public IReadOnlyDictionary<string, int> Statistics => Stats;

		internal void SetData(string key, string value, UserDataPermission permission)
		{
			Records[key] = new UserDataRecord { Value = value, LastUpdated = DateTime.UtcNow, Permission = permission };
		}
	}

	/// <summary>The title: its accounts, the session of this game client, and the data of Title.json.</summary>
	public static class PlayFabTitle
	{
		internal const string CoinsCurrency = "CO";

		private static readonly List<PlayFabAccount> _accounts = new List<PlayFabAccount>();
		private static Random _ids;
		private static Dictionary<string, int> _startingBalance;
		private static List<string> _startingInventory;
		private static List<AggregationRule> _aggregation;

		/// <summary>The account this game client is signed in to, or null.</summary>
		internal static PlayFabAccount Session;
		internal static string CatalogVersion;
		internal static List<CatalogItem> Catalog;
		internal static Dictionary<string, string> TitleData;

		static PlayFabTitle()
		{
			Reset();
		}

		public static IReadOnlyList<PlayFabAccount> Players => _accounts;

		/// <summary>Removes every account, signs out and reloads Title.json.</summary>
		public static void Reset()
		{
			_accounts.Clear();
			Session = null;
			_ids = new Random(1);
			Load();
		}

		/// <summary>Creates another player's account with a display name and public player data; returns its PlayFabId.</summary>
		public static string AddPlayer(string displayName, Dictionary<string, string> userData)
		{
			var account = CreateAccount();
			account.DisplayName = displayName;

			foreach (var pair in userData ?? new Dictionary<string, string>())
			{
				account.SetData(pair.Key, pair.Value, UserDataPermission.Public);
			}

			return account.PlayFabId;
		}

		internal static PlayFabAccount Find(Func<PlayFabAccount, bool> match)
		{
			return _accounts.FirstOrDefault(match);
		}

		/// <summary>A new account holds the starting balance and the starting items of the title data.</summary>
		internal static PlayFabAccount CreateAccount()
		{
			var account = new PlayFabAccount(NewId());

			foreach (var pair in _startingBalance)
			{
				account.Currencies[pair.Key] = pair.Value;
			}

			foreach (var itemId in _startingInventory)
			{
				Grant(account, Catalog.First(item => item.ItemId == itemId), null, 0);
			}

			_accounts.Add(account);
			return account;
		}

		internal static ItemInstance Grant(PlayFabAccount account, CatalogItem item, string currency, uint price)
		{
			var instance = new ItemInstance
			{
				ItemId = item.ItemId,
				ItemInstanceId = NewId(),
				ItemClass = item.ItemClass,
				CatalogVersion = item.CatalogVersion,
				DisplayName = item.DisplayName,
				PurchaseDate = DateTime.UtcNow,
				UnitCurrency = currency,
				UnitPrice = price
			};

			account.Items.Add(instance);
			return instance;
		}

		/// <summary>
		/// Adds a value to a statistic by the first rule of Title.json's StatisticAggregation whose NameContains the
		/// statistic's name contains: Max keeps the highest value, Sum adds it up.
		/// </summary>
		internal static void UpdateStatistic(PlayFabAccount account, string name, int value)
		{
			int old;

			if (account.Stats.TryGetValue(name, out old))
			{
				var rule = _aggregation.First(r => name.Contains(r.NameContains));
				value = rule.Aggregation == "Max" ? Math.Max(old, value) : old + value;
			}

			account.Stats[name] = value;
		}

		/// <summary>Sixteen hex digits, as PlayFab ids are; the sequence starts over on Reset so runs repeat.</summary>
		internal static string NewId()
		{
			return _ids.NextInt64().ToString("X16");
		}

		/// <summary>
		/// Title.json keeps catalog CustomData and title data values as JSON objects for reading; the title serves
		/// them as JSON text, as PlayFab does.
		/// </summary>
		private static void Load()
		{
			var assembly = typeof(PlayFabTitle).Assembly;
			var resource = assembly.GetManifestResourceNames().Single(name => name.EndsWith("PlayFab.Title.json"));
			JsonNode title;

			using (var stream = assembly.GetManifestResourceStream(resource))
			{
				title = JsonNode.Parse(stream);
			}

			var options = new JsonSerializerOptions { IncludeFields = true };
			CatalogVersion = (string) title["CatalogVersion"];

			foreach (var item in title["Catalog"].AsArray())
			{
				item["CatalogVersion"] = CatalogVersion;
				item["CustomData"] = item["CustomData"].ToJsonString();
			}

			Catalog = title["Catalog"].Deserialize<List<CatalogItem>>(options);
			TitleData = title["TitleData"].AsObject().ToDictionary(pair => pair.Key, pair => pair.Value.ToJsonString());
			_startingBalance = title["StartingBalance"].Deserialize<Dictionary<string, int>>();
			_startingInventory = title["StartingInventory"].Deserialize<List<string>>();
			_aggregation = title["StatisticAggregation"].Deserialize<List<AggregationRule>>(options);
		}

		private sealed class AggregationRule
		{
			public string NameContains;
			public string Aggregation;
		}
	}
}
