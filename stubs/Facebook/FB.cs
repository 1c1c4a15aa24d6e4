// Stand-in for the Facebook SDK (Facebook.Unity, sign-in): init, login with a token, app requests, invites, share, logout; answers on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
		{
			TokenString = tokenString;
			UserId = userId;
			Permissions = permissions;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; }
		public string UserId { get; }
		public IEnumerable<string> Permissions { get; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		public static void Init(InitDelegate onInitComplete = null)
		{
			Engine.Post(() =>
			{
				IsInitialized = true;
				onInitComplete?.Invoke();
			});
		}

		/// <summary>App events are not counted here.</summary>
		public static void ActivateApp()
		{
		}

		/// <summary>Succeeds once initialized: a new token for this machine's user.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Engine.Post(() =>
			{
				if (!IsInitialized)
				{
					callback?.Invoke(FacebookResult.Failed("FB.Init() has not been called."));
					return;
				}
				List<string> granted = permissions?.ToList() ?? new List<string> { "public_profile" };
				// The token string is random and no login dialog appears. Once initialized, login
				// always succeeds here, whereas the real SDK asks the player and checks the token
				// with Facebook.
				AccessToken token = new AccessToken(Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"), FacebookStandIn.UserId, granted);
				AccessToken.CurrentAccessToken = token;
				callback?.Invoke(new FacebookResult(new Dictionary<string, object>
				{
					{ "access_token", token.TokenString },
					{ "user_id", token.UserId },
					{ "granted_permissions", granted }
				}) { AccessToken = token });
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>Answers GET "me/apprequests", DELETE of a request id, and DELETE "me/permissions" (which logs out). The request
		/// carries the token of the moment it is sent, so a logout right after it does not stop it.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			bool sentLoggedIn = IsLoggedIn;
			Engine.Post(() => callback?.Invoke(Graph(query.TrimStart('/').Split('?')[0], method, sentLoggedIn)));
		}

		/// <summary>Sends the request to the given friends, or to every friend when none are given (the dialog's pick).</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Engine.Post(() =>
			{
				if (!IsLoggedIn)
				{
					callback?.Invoke(FacebookResult.Failed("An active access token must be used."));
					return;
				}
				List<string> invited = (to != null && to.Any() ? to : FacebookStandIn.Friends.Keys)
					.Except(excludeIds ?? Enumerable.Empty<string>())
					.Take(maxRecipients ?? int.MaxValue)
					.ToList();
				string requestId = FacebookStandIn.RecordSentRequest(invited, message, data);
				callback?.Invoke(new FacebookResult(new Dictionary<string, object> { { "request", requestId }, { "to", string.Join(",", invited) } })
				{
					RequestID = requestId,
					To = invited
				});
			});
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
			FacebookDelegate<IShareResult> callback = null)
		{
			Engine.Post(() =>
			{
				string postId = FacebookStandIn.RecordSharedLink();
				callback?.Invoke(new FacebookResult(new Dictionary<string, object> { { "id", postId } }) { PostId = postId });
			});
		}

		private static FacebookResult Graph(string path, HttpMethod method, bool sentLoggedIn)
		{
			if (!sentLoggedIn)
			{
				return FacebookResult.Failed("An active access token must be used to query information about the current user.");
			}
			if (method == HttpMethod.GET && path == "me/apprequests")
			{
				return new FacebookResult(new Dictionary<string, object> { { "data", FacebookStandIn.PendingRequests() } });
			}
			if (method == HttpMethod.DELETE && path == "me/permissions")
			{
				LogOut();
				return new FacebookResult(new Dictionary<string, object> { { "success", true } });
			}
			if (method == HttpMethod.DELETE && FacebookStandIn.RemoveRequest(path))
			{
				return new FacebookResult(new Dictionary<string, object> { { "success", true } });
			}
			// Any other path fails in this stub, while the real Graph API answers any path the
			// token is allowed to read.
			return FacebookResult.Failed("Unsupported " + method + " request: " + path);
		}
	}

	internal sealed class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public FacebookResult(Dictionary<string, object> result, string error = null)
		{
			ResultDictionary = result;
			RawResult = JsonSerializer.Serialize(result);
			Error = error;
		}

		public string Error { get; }
		public IDictionary<string, object> ResultDictionary { get; }
		public string RawResult { get; }
		/// <summary>
		/// Always false in this stub; the real SDK reports true when the player closes a login,
		/// request or share dialog.
		/// </summary>
		public bool Cancelled => false;
		public AccessToken AccessToken { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
		public string PostId { get; set; }

		public static FacebookResult Failed(string message)
		{
			return new FacebookResult(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message } } } }, message);
		}
	}
}
