using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using SyroLio.Core;
using RBR;
using RBR.Domain;
using UnityEngine;

namespace Assets.Source.SyroLio.FacebookService
{
    /// <summary>
    /// The game's Facebook calls: login, friend invites to a room, received invites, sharing a run.
    /// </summary>
    public sealed class FacebookService : MonoSingleton<FacebookService>
    {
        private const string APP_REQUESTS = "me/apprequests";
        private const string STORE_URL = "market://details?id=<ANDROID_PACKAGE_ID>";

        private static readonly string[] ReadPermissions = { "public_profile", "user_friends" };

        public void InitFacebook()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(FB.ActivateApp);
            }
        }

        /// <summary>
        /// Calls back with whether the player is logged in; a login is saved in the profile.
        /// </summary>
        public void LogInFacebook(Action<bool> onDone)
        {
            FB.LogInWithReadPermissions(ReadPermissions, result =>
            {
                if (FB.IsLoggedIn)
                {
                    var model = MonoSingleton<AppController>.Instance.Model;
                    model.Profile.IsLoggedInWithFacebook = true;
                    model.SetChanged();
                }

                onDone(FB.IsLoggedIn);
            });
        }

        /// <summary>
        /// Moves the pending invites from Facebook into Profile.FacebookRequests, where they stay until answered.
        /// Each one is deleted on Facebook, so it is received once.
        /// </summary>
        public void GetFriendRequests(Action onDone)
        {
            FB.API(APP_REQUESTS, HttpMethod.GET, result =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    var model = MonoSingleton<AppController>.Instance.Model;

                    foreach (Dictionary<string, object> entry in (List<object>) result.ResultDictionary["data"])
                    {
                        var request = new FacebookRequestInfo
                        {
                            Id = (string) entry["id"],
                            From = ToUser(entry["from"]),
                            Data = (string) entry["data"]
                        };
                        model.Profile.FacebookRequests.Add(request);
                        FB.API(request.Id, HttpMethod.DELETE, LogResult);
                    }

                    model.SetChanged();
                }
                else
                {
                    Debug.LogError("Reading Facebook requests failed: " + result.Error);
                }

                onDone.SafeInvoke();
            });
        }

        /// <summary>
        /// Invites friends to the room; the room name travels as the request data. Calls back with the number of
        /// friends invited, 0 when the dialog was cancelled.
        /// </summary>
        public void InviteFriendToRoom(string roomName, Action<int> onDone)
        {
            FB.AppRequest("Join my run!", null, null, null, null, roomName, "Race me", result =>
            {
                var invited = result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.To == null
                    ? 0
                    : result.To.Count();
                onDone(invited);
            });
        }

        public void ShareOnFacebook(string distance)
        {
            FB.ShareLink(new Uri(STORE_URL), "I ran " + distance + " m!", "Can you run further?", null, LogResult);
        }

        public void LogOutAndDeletePermissions()
        {
            FB.API("me/permissions", HttpMethod.DELETE, LogResult);
            FB.LogOut();
        }

        private static FacebookUser ToUser(object user)
        {
            var fields = (Dictionary<string, object>) user;
            return new FacebookUser { Name = (string) fields["name"], Id = (string) fields["id"] };
        }

        private static void LogResult(IResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Facebook: " + result.Error);
            }
        }
    }
}
