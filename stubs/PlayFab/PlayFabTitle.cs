// Stand-in for the PlayFab client SDK (a game's server): an in-memory title, whose accounts the host may keep in a file.
// This file holds the title's state (accounts, the signed-in session, and the catalog and title data read from Title.json)
// and the host/test extras; not an SDK type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using PlayFab.ClientModels;

namespace PlayFab
{
	/// <summary>One account of the title. Tests read it through PlayFabTitle.Players.</summary>
	public sealed class PlayFabAccount
	{
		[JsonInclude] internal Dictionary<string, int> Currencies = new Dictionary<string, int>();
		[JsonInclude] internal List<ItemInstance> Items = new List<ItemInstance>();
		[JsonInclude] internal Dictionary<string, UserDataRecord> Records = new Dictionary<string, UserDataRecord>();
		[JsonInclude] internal Dictionary<string, int> Stats = new Dictionary<string, int>();
		[JsonInclude] internal DateTime Created = DateTime.UtcNow;
		[JsonInclude] internal string Password;
		[JsonInclude] internal string Email;
		[JsonInclude] internal uint DataVersion;

		[JsonConstructor]
		internal PlayFabAccount(string playFabId)
		{
			PlayFabId = playFabId;
		}

		public string PlayFabId { get; }
		[JsonInclude] public string DisplayName { get; internal set; }
		[JsonInclude] public string Username { get; internal set; }
		[JsonInclude] public string CustomId { get; internal set; }
		[JsonInclude] public string FacebookId { get; internal set; }
		[JsonIgnore] public int Coins => Currencies.GetValueOrDefault(PlayFabTitle.CoinsCurrency);
		[JsonIgnore] public IEnumerable<string> Inventory => Items.Select(item => item.ItemId);
		[JsonIgnore] public IReadOnlyDictionary<string, string> Data => Records.ToDictionary(pair => pair.Key, pair => pair.Value.Value);
		[JsonIgnore] public IReadOnlyDictionary<string, int> Statistics => Stats;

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
		private static readonly JsonSerializerOptions _fileOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		private static string _file;
		private static string _saved;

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

		/// <summary>Removes every account, signs out, keeps the accounts in no file and reloads Title.json.</summary>
		public static void Reset()
		{
			_accounts.Clear();
			Session = null;
			_file = null;
			_saved = null;
			_ids = new Random(1);
			Load();
		}

		/// <summary>From now on the accounts are kept in that file, starting from those it holds.</summary>
		public static void Open(string file)
		{
			_file = file;
			if (File.Exists(file))
			{
				_saved = File.ReadAllText(file);
				_accounts.AddRange(JsonSerializer.Deserialize<List<PlayFabAccount>>(_saved, _fileOptions));
			}
		}

		/// <summary>Writes the accounts to the file named by Open, when they changed.</summary>
		internal static void Save()
		{
			string accounts = _file == null ? null : JsonSerializer.Serialize(_accounts, _fileOptions);
			if (accounts != _saved)
			{
				File.WriteAllText(_file, accounts);
				_saved = accounts;
			}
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

		/// <summary>
		/// Sixteen hex digits, as PlayFab ids are; the sequence starts over on Reset so runs repeat, and skips the ids the
		/// title already holds.
		/// </summary>
		internal static string NewId()
		{
			string id;
			do
			{
				id = _ids.NextInt64().ToString("X16");
			}
			while (_accounts.Any(account => account.PlayFabId == id || account.Items.Any(item => item.ItemInstanceId == id)));
			return id;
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
