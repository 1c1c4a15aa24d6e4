/*
 * Loads the player in two chained PlayFab requests: the inventory callback sets coins and unlocked
 * item ids and then requests user data, whose callback sets the equipped body and head before
 * applying AppDownloadResourcesState. Either request failing logs the error and applies
 * AppPlayFabErrorState.
 */
using System;
using System.Linq;
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Net.Commands;

namespace RBR.States
{
    /// <summary>
    /// Runs after the PlayFab login: loads the player's coins, unlocked items and equipped outfit, then downloads
    /// the resources.
    /// </summary>
    public sealed class AppLoginState : StateCommand
    {
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), OnGetUserInventory, OnPlayFabError);
        }

        private void OnGetUserInventory(GetUserInventoryResult result)
        {
            var profile = MonoSingleton<AppController>.Instance.Model.Profile;
            // The indexer throws if the result has no "CO" entry.
            profile.Coins = result.VirtualCurrency["CO"];
            // Replaces the list wholesale with one id per inventory entry, so an item held twice
            // appears twice.
            profile.UnlockedItemIds = result.Inventory.Select(item => item.ItemId).ToList();

            // Reads profile.Id, so the login must have set the player's id before this state
            // starts.
            PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId = profile.Id }, OnGetUserData, OnPlayFabError);
        }

        /// <summary>
        /// A player who never equipped anything wears the standard outfit.
        /// </summary>
        private void OnGetUserData(GetUserDataResult result)
        {
            var model = MonoSingleton<AppController>.Instance.Model;
            var bodyKey = PlayerDataType.EquippedBodyType.ToString();
            var headKey = PlayerDataType.EquippedHeadType.ToString();

            // Enum.Parse throws if a stored value names no BodyType or HeadType member; only a
            // missing key falls back to the default.
            model.Profile.EquippedBodyType = result.Data.ContainsKey(bodyKey)
                ? (BodyType) Enum.Parse(typeof(BodyType), result.Data[bodyKey].Value)
                : BodyType.BoyStandard;
            model.Profile.EquippedHeadType = result.Data.ContainsKey(headKey)
                ? (HeadType) Enum.Parse(typeof(HeadType), result.Data[headKey].Value)
                : HeadType.Standard;
            model.SetChanged();

            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppDownloadResourcesState>();
        }

        private void OnPlayFabError(PlayFabError error)
        {
            MonoLog.Log(MonoLogChannel.Error, "Loading the player failed: " + error.ErrorMessage);
            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppPlayFabErrorState>();
        }
    }
}
