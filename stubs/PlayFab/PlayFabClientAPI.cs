// Stand-in for the PlayFab client SDK (a game's server): an in-memory title. The client API, its settings and errors.
// Each call is answered on a later frame (UnityEngine.Engine.Post), as from the network, from the state in PlayFabTitle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
		public static string DeveloperSecretKey;
	}

	public enum PlayFabErrorCode
	{
		InvalidParams,
		AccountNotFound,
		InvalidEmailAddress,
		EmailAddressNotAvailable,
		InvalidUsername,
		InvalidPassword,
		UsernameNotAvailable,
		InvalidEmailOrPassword,
		InvalidFacebookToken,
		AccountAlreadyLinked,
		LinkedAccountAlreadyClaimed,
		NameNotAvailable,
		ProfaneDisplayName,
		ItemNotFound,
		InvalidVirtualCurrency,
		WrongVirtualCurrency,
		WrongPrice,
		InsufficientFunds,
		NotAuthenticated
	}

	public class PlayFabError
	{
		public string ApiEndpoint;
		public int HttpCode;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public object CustomData;

		public string GenerateErrorReport()
		{
			return ApiEndpoint + ": " + ErrorMessage;
		}
	}

	public static class PlayFabClientAPI
	{
		private static readonly Regex _email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

		// Sign-in

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				if (string.IsNullOrEmpty(request.CustomId))
				{
					throw Fail(PlayFabErrorCode.InvalidParams, "CustomId is required");
				}

				return SignIn(PlayFabTitle.Find(a => a.CustomId == request.CustomId), request.CreateAccount == true,
					request.InfoRequestParameters, account => account.CustomId = request.CustomId);
			});
		}

		public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var account = FindByUsername(request.Username);

				if (account == null)
				{
					throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
				}

				if (account.Password != request.Password)
				{
					throw Fail(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid username or password");
				}

				return SignIn(account, false, request.InfoRequestParameters, null);
			});
		}

		/// <summary>The account is the one of the Facebook user the token belongs to.</summary>
		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var facebookId = FacebookUser(request.AccessToken);

				return SignIn(PlayFabTitle.Find(a => a.FacebookId == facebookId), request.CreateAccount == true,
					request.InfoRequestParameters, account => account.FacebookId = facebookId);
			});
		}

		/// <summary>Creates the account and signs in to it.</summary>
		public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request,
			Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				CheckUsername(request.Username);

				if (request.RequireBothUsernameAndEmail == true || !string.IsNullOrEmpty(request.Email))
				{
					CheckEmail(request.Email);
				}

				CheckPassword(request.Password);

				if (request.DisplayName != null)
				{
					CheckDisplayName(request.DisplayName, null);
				}

				var account = PlayFabTitle.CreateAccount();
				account.Username = request.Username;
				account.Email = request.Email;
				account.Password = request.Password;
				account.DisplayName = request.DisplayName;
				PlayFabTitle.Session = account;

				return new RegisterPlayFabUserResult
				{
					PlayFabId = account.PlayFabId,
					SessionTicket = Ticket(account),
					Username = account.Username
				};
			});
		}

		/// <summary>Gives the signed-in account (a guest's, say) a username, email and password.</summary>
		public static void AddUsernamePassword(AddUsernamePasswordRequest request,
			Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();

				if (me.Username != null)
				{
					throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account already has a username and password");
				}

				CheckUsername(request.Username);
				CheckEmail(request.Email);
				CheckPassword(request.Password);
				me.Username = request.Username;
				me.Email = request.Email;
				me.Password = request.Password;

				return new AddUsernamePasswordResult { Username = me.Username };
			});
		}

		public static void LinkFacebookAccount(LinkFacebookAccountRequest request,
			Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();
				var facebookId = FacebookUser(request.AccessToken);

				if (PlayFabTitle.Find(a => a.FacebookId == facebookId && a != me) != null)
				{
					throw Fail(PlayFabErrorCode.LinkedAccountAlreadyClaimed,
						"Another account is already linked to this Facebook user");
				}

				if (me.FacebookId != null && me.FacebookId != facebookId)
				{
					throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account is linked to another Facebook user");
				}

				me.FacebookId = facebookId;

				return new LinkFacebookAccountResult();
			});
		}

		// Accounts

		/// <summary>A null PlayFabId asks for the signed-in account.</summary>
		public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var account = Player(request.PlayFabId);

				return new GetAccountInfoResult
				{
					AccountInfo = new UserAccountInfo
					{
						PlayFabId = account.PlayFabId,
						Username = account.Username,
						Created = account.Created,
						TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName },
						FacebookInfo = account.FacebookId == null
							? null
							: new UserFacebookInfo { FacebookId = account.FacebookId }
					}
				};
			});
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request,
			Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();
				CheckDisplayName(request.DisplayName, me);
				me.DisplayName = request.DisplayName;

				return new UpdateUserTitleDisplayNameResult { DisplayName = me.DisplayName };
			});
		}

		// Player data

		/// <summary>Another player's data holds only the records written as Public.</summary>
		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var account = Player(request.PlayFabId);

				return new GetUserDataResult
				{
					Data = Data(account, account == PlayFabTitle.Session, request.Keys),
					DataVersion = account.DataVersion
				};
			});
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();

				if (request.Data == null && request.KeysToRemove == null)
				{
					throw Fail(PlayFabErrorCode.InvalidParams, "Data or KeysToRemove is required");
				}

				foreach (var pair in request.Data ?? new Dictionary<string, string>())
				{
					me.SetData(pair.Key, pair.Value, request.Permission ?? UserDataPermission.Private);
				}

				foreach (var key in request.KeysToRemove ?? new List<string>())
				{
					me.Records.Remove(key);
				}

				return new UpdateUserDataResult { DataVersion = ++me.DataVersion };
			});
		}

		// Catalog, inventory and virtual currency

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				Me();
				CheckCatalogVersion(request.CatalogVersion);

				return new GetCatalogItemsResult { Catalog = new List<CatalogItem>(PlayFabTitle.Catalog) };
			});
		}

		public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();

				return new GetUserInventoryResult
				{
					Inventory = new List<ItemInstance>(me.Items),
					VirtualCurrency = new Dictionary<string, int>(me.Currencies)
				};
			});
		}

		/// <summary>Pays the catalog price from the balance and adds the item to the inventory.</summary>
		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();
				CheckCatalogVersion(request.CatalogVersion);
				var item = PlayFabTitle.Catalog.FirstOrDefault(i => i.ItemId == request.ItemId);
				uint price;

				if (item == null)
				{
					throw Fail(PlayFabErrorCode.ItemNotFound, "Item " + request.ItemId + " not found");
				}

				if (request.VirtualCurrency == null || !item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency, out price))
				{
					throw Fail(PlayFabErrorCode.WrongVirtualCurrency,
						"Item " + item.ItemId + " is not sold for " + request.VirtualCurrency);
				}

				if (request.Price != price)
				{
					throw Fail(PlayFabErrorCode.WrongPrice, "Item " + item.ItemId + " costs " + price + " " + request.VirtualCurrency);
				}

				Spend(me, request.VirtualCurrency, (int) price);

				return new PurchaseItemResult
				{
					Items = new List<ItemInstance> { PlayFabTitle.Grant(me, item, request.VirtualCurrency, price) }
				};
			});
		}

		public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request,
			Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData,
				() => ModifyCurrency(request.VirtualCurrency, request.Amount, false));
		}

		/// <summary>Fails with InsufficientFunds rather than leave a negative balance.</summary>
		public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request,
			Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData,
				() => ModifyCurrency(request.VirtualCurrency, request.Amount, true));
		}

		// Title data, statistics and leaderboards

		/// <summary>Null Keys asks for every key.</summary>
		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback,
			Action<PlayFabError> errorCallback, object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				Me();

				return new GetTitleDataResult
				{
					Data = PlayFabTitle.TitleData
						.Where(pair => request.Keys == null || request.Keys.Contains(pair.Key))
						.ToDictionary(pair => pair.Key, pair => pair.Value)
				};
			});
		}

		/// <summary>Each value is kept as Title.json's StatisticAggregation says for its name (highest or summed).</summary>
		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request,
			Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var me = Me();

				if (request.Statistics == null || request.Statistics.Any(s => string.IsNullOrEmpty(s.StatisticName)))
				{
					throw Fail(PlayFabErrorCode.InvalidParams, "Every statistic needs a StatisticName");
				}

				foreach (var statistic in request.Statistics)
				{
					PlayFabTitle.UpdateStatistic(me, statistic.StatisticName, statistic.Value);
				}

				return new UpdatePlayerStatisticsResult();
			});
		}

		/// <summary>
		/// The players that have the statistic, highest value first (Position counts from 0), in a window of
		/// MaxResultsCount (10 if unset) around the player; a player without the statistic stands below the last.
		/// </summary>
		public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request,
			Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData = null)
		{
			Call(resultCallback, errorCallback, customData, () =>
			{
				var player = Player(request.PlayFabId);
				var count = request.MaxResultsCount ?? 10;

				if (string.IsNullOrEmpty(request.StatisticName) || count < 0 || count > 100)
				{
					throw Fail(PlayFabErrorCode.InvalidParams, "StatisticName and a MaxResultsCount of 0 to 100 are required");
				}

				var ranked = PlayFabTitle.Players
					.Where(a => a.Stats.ContainsKey(request.StatisticName))
					.OrderByDescending(a => a.Stats[request.StatisticName])
					.ToList();
				var index = ranked.Contains(player) ? ranked.IndexOf(player) : ranked.Count;
				var first = Math.Max(0, Math.Min(index - count / 2, ranked.Count - count));

				return new GetLeaderboardAroundPlayerResult
				{
					Leaderboard = ranked
						.Skip(first)
						.Take(count)
						.Select((a, i) => new PlayerLeaderboardEntry
						{
							PlayFabId = a.PlayFabId,
							DisplayName = a.DisplayName,
							StatValue = a.Stats[request.StatisticName],
							Position = first + i
						})
						.ToList()
				};
			});
		}

		// The title's side

		/// <summary>
		/// Runs the call on the next frame; a failed check answers with its error instead of the result, and a call that
		/// changed an account has the title write its file.
		/// </summary>
		private static void Call<TResult>(Action<TResult> resultCallback, Action<PlayFabError> errorCallback,
			object customData, Func<TResult> handle, [CallerMemberName] string api = null)
			where TResult : PlayFabResultCommon
		{
			UnityEngine.Engine.Post(() =>
			{
				TResult result;

				try
				{
					result = handle();
				}
				catch (TitleException e)
				{
					errorCallback?.Invoke(new PlayFabError
					{
						ApiEndpoint = "/Client/" + api,
						HttpCode = e.Code == PlayFabErrorCode.NotAuthenticated ? 401 : 400,
						Error = e.Code,
						ErrorMessage = e.Message,
						CustomData = customData
					});
					return;
				}

				PlayFabTitle.Save();
				result.CustomData = customData;
				resultCallback?.Invoke(result);
			});
		}

		private static TitleException Fail(PlayFabErrorCode code, string message)
		{
			return new TitleException(code, message);
		}

		private static PlayFabAccount Me()
		{
			if (PlayFabTitle.Session == null)
			{
				throw Fail(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
			}

			return PlayFabTitle.Session;
		}

		/// <summary>The account of that PlayFabId, or the signed-in one for null.</summary>
		private static PlayFabAccount Player(string playFabId)
		{
			var me = Me();
			var account = playFabId == null ? me : PlayFabTitle.Find(a => a.PlayFabId == playFabId);

			if (account == null)
			{
				throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
			}

			return account;
		}

		private static PlayFabAccount FindByUsername(string username)
		{
			return username == null
				? null
				: PlayFabTitle.Find(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Signs in to the account, first creating it (and letting link tie it to the credential) when there is none
		/// and create is set.
		/// </summary>
		private static LoginResult SignIn(PlayFabAccount account, bool create, GetPlayerCombinedInfoRequestParams info,
			Action<PlayFabAccount> link)
		{
			var newlyCreated = account == null;

			if (newlyCreated)
			{
				if (!create)
				{
					throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
				}

				account = PlayFabTitle.CreateAccount();
				link(account);
			}

			PlayFabTitle.Session = account;

			return new LoginResult
			{
				PlayFabId = account.PlayFabId,
				SessionTicket = Ticket(account),
				NewlyCreated = newlyCreated,
				InfoResultPayload = info == null ? null : new GetPlayerCombinedInfoResultPayload
				{
					PlayerProfile = info.GetPlayerProfile
						? new PlayerProfileModel { PlayerId = account.PlayFabId, DisplayName = account.DisplayName }
						: null,
					UserVirtualCurrency = info.GetUserVirtualCurrency ? new Dictionary<string, int>(account.Currencies) : null,
					UserInventory = info.GetUserInventory ? new List<ItemInstance>(account.Items) : null,
					UserData = info.GetUserData ? Data(account, true, null) : null
				}
			};
		}

		private static string Ticket(PlayFabAccount account)
		{
			return account.PlayFabId + "-" + Guid.NewGuid().ToString("N");
		}

		/// <summary>The Facebook user the token belongs to: that of the Facebook stand-in's current token.</summary>
		private static string FacebookUser(string accessToken)
		{
			var token = Facebook.Unity.AccessToken.CurrentAccessToken;

			if (string.IsNullOrEmpty(accessToken) || token == null || token.TokenString != accessToken)
			{
				throw Fail(PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook access token");
			}

			return token.UserId;
		}

		private static Dictionary<string, UserDataRecord> Data(PlayFabAccount account, bool own, List<string> keys)
		{
			return account.Records
				.Where(pair => own || pair.Value.Permission == UserDataPermission.Public)
				.Where(pair => keys == null || keys.Contains(pair.Key))
				.ToDictionary(pair => pair.Key, pair => pair.Value);
		}

		private static ModifyUserVirtualCurrencyResult ModifyCurrency(string currency, int amount, bool subtract)
		{
			var me = Me();

			if (currency == null || !me.Currencies.ContainsKey(currency))
			{
				throw Fail(PlayFabErrorCode.InvalidVirtualCurrency, "Unknown virtual currency " + currency);
			}

			if (amount < 0)
			{
				throw Fail(PlayFabErrorCode.InvalidParams, "Amount must not be negative");
			}

			if (subtract)
			{
				Spend(me, currency, amount);
			}
			else
			{
				me.Currencies[currency] += amount;
			}

			return new ModifyUserVirtualCurrencyResult
			{
				PlayFabId = me.PlayFabId,
				VirtualCurrency = currency,
				BalanceChange = subtract ? -amount : amount,
				Balance = me.Currencies[currency]
			};
		}

		private static void Spend(PlayFabAccount account, string currency, int amount)
		{
			if (account.Currencies.GetValueOrDefault(currency) < amount)
			{
				throw Fail(PlayFabErrorCode.InsufficientFunds, "Insufficient funds: " + amount + " " + currency + " needed");
			}

			account.Currencies[currency] -= amount;
		}

		private static void CheckCatalogVersion(string catalogVersion)
		{
			if (catalogVersion != null && catalogVersion != PlayFabTitle.CatalogVersion)
			{
				throw Fail(PlayFabErrorCode.InvalidParams, "Catalog version " + catalogVersion + " not found");
			}
		}

		private static void CheckUsername(string username)
		{
			if (username == null || username.Length < 3 || username.Length > 20 || !username.All(char.IsLetterOrDigit))
			{
				throw Fail(PlayFabErrorCode.InvalidUsername, "Username must be 3 to 20 letters or digits");
			}

			if (FindByUsername(username) != null)
			{
				throw Fail(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
			}
		}

		private static void CheckEmail(string email)
		{
			if (email == null || !_email.IsMatch(email))
			{
				throw Fail(PlayFabErrorCode.InvalidEmailAddress, "Invalid email address");
			}

			if (PlayFabTitle.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase)) != null)
			{
				throw Fail(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available");
			}
		}

		private static void CheckPassword(string password)
		{
			if (password == null || password.Length < 6 || password.Length > 100)
			{
				throw Fail(PlayFabErrorCode.InvalidPassword, "Password must be 6 to 100 characters");
			}
		}

		/// <summary>
		/// A display name is 3 to 25 characters (the game reads ProfaneDisplayName as a name too short) and not
		/// another account's.
		/// </summary>
		private static void CheckDisplayName(string displayName, PlayFabAccount owner)
		{
			if (displayName == null || displayName.Length < 3 || displayName.Length > 25)
			{
				throw Fail(PlayFabErrorCode.ProfaneDisplayName, "Display name must be 3 to 25 characters");
			}

			if (PlayFabTitle.Find(a => a != owner
				&& string.Equals(a.DisplayName, displayName, StringComparison.OrdinalIgnoreCase)) != null)
			{
				throw Fail(PlayFabErrorCode.NameNotAvailable, "Name not available");
			}
		}

		private sealed class TitleException : Exception
		{
			public readonly PlayFabErrorCode Code;

			public TitleException(PlayFabErrorCode code, string message) : base(message)
			{
				Code = code;
			}
		}
	}
}
