// Stand-in for the Facebook SDK's server side (not an SDK type): this machine's user, its friends, app requests and shares, for the host and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FacebookStandIn
	{
		/// <summary>The user's friends, id to name. Facebook is a sign-in here, so the list is fixed.</summary>
		public static readonly IReadOnlyDictionary<string, string> Friends = new Dictionary<string, string>
		{
			{ "100000000000001", "Alex Friend" },
			{ "100000000000002", "Sam Friend" }
		};

		private const string UserName = "Player";

		private static readonly List<Dictionary<string, object>> _pending = new List<Dictionary<string, object>>();
		private static readonly List<(string RequestId, IList<string> To, string Message, string Data)> _sent = new List<(string, IList<string>, string, string)>();
		private static int _nextId = 1;
		private static string _userId;

		/// <summary>The invites the player sent (FB.AppRequest).</summary>
		public static IReadOnlyList<(string RequestId, IList<string> To, string Message, string Data)> SentRequests => _sent;

		/// <summary>The user id, stable on this machine.</summary>
		public static string UserId
		{
			get
			{
				if (_userId == null)
				{
					byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
					_userId = (100000000000000UL + BitConverter.ToUInt64(hash, 0) % 900000000000000UL).ToString();
				}
				return _userId;
			}
		}

		/// <summary>Logs out and forgets requests (for tests).</summary>
		public static void Reset()
		{
			AccessToken.CurrentAccessToken = null;
			_pending.Clear();
			_sent.Clear();
		}

		/// <summary>A friend's app request arrives for the player (read with FB.API("me/apprequests")). Returns its id.</summary>
		public static string AddAppRequest(string fromId, string fromName, string data, string message)
		{
			string id = _nextId++ + "_" + UserId;
			_pending.Add(new Dictionary<string, object>
			{
				{ "id", id },
				{ "from", new Dictionary<string, object> { { "name", fromName }, { "id", fromId } } },
				{ "to", new Dictionary<string, object> { { "name", UserName }, { "id", UserId } } },
				{ "created_time", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss+0000") },
				{ "data", data },
				{ "message", message }
			});
			return id;
		}

		internal static List<object> PendingRequests()
		{
			return _pending.Cast<object>().ToList();
		}

		internal static bool RemoveRequest(string id)
		{
			return _pending.RemoveAll(r => (string)r["id"] == id) > 0;
		}

		internal static string RecordSentRequest(IList<string> to, string message, string data)
		{
			string id = (_nextId++).ToString();
			_sent.Add((id, to, message, data));
			return id;
		}

		internal static string RecordSharedLink()
		{
			return UserId + "_" + _nextId++;
		}
	}
}
