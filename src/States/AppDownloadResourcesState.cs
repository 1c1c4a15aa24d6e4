/*
 * Chains two PlayFab downloads: the catalog request starts, its callback groups items into tabs
 * and then requests title data, and that callback fills the configs and moves AppController's
 * machine to AppReadyState. A failure in either request goes to AppPlayFabErrorState instead, so
 * AppReadyState is reached only after both succeed.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using PlayFab;
using PlayFab.ClientModels;
using RBR.Config;
using RBR.UI;
using RBR.UI.Game.Missions;
using RBR.UI.MainMenu.Shop;
using UnityEngine;

namespace RBR.States
{
    /// <summary>
    /// Downloads the shop catalog into PlayFabCatalogItems and the missions and achievements title data into
    /// PlayFabConfigs, then applies AppReadyState. Both singletons outlive a relog, so they are refilled, not added to.
    /// </summary>
    public sealed class AppDownloadResourcesState : StateCommand
    {
        private const string MISSIONS_KEY = "Missions";
        private const string ACHIEVEMENTS_KEY = "Achievements";

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(), OnGetCatalogItems, OnPlayFabError);
        }

        /// <summary>
        /// An item's ItemClass names its shop tab (ShopListType) and its DisplayName the row, so the colour variants
        /// of an outfit, or the levels of an ability, share one row.
        /// </summary>
        private void OnGetCatalogItems(GetCatalogItemsResult result)
        {
            var catalog = PlayFabCatalogItems.Instance;
            // Maps each shop tab to its dictionary on the singleton, so the loop below finds a tab
            // by the parsed ItemClass.
            var tabs = new Dictionary<ShopListType, Dictionary<string, List<CatalogItem>>>
            {
                { ShopListType.Body, catalog.BodyCatalogDictionary },
                { ShopListType.Head, catalog.HeadCatalogDictionary },
                { ShopListType.Ability, catalog.AbilityCatalogDictionary }
            };

            foreach (var tab in tabs.Values)
            {
                // Without this, each run would append another copy of every item to the existing
                // variant lists.
                tab.Clear();
            }

            foreach (var item in result.Catalog)
            {
                // Enum.Parse is case-sensitive and throws for an ItemClass that is not a
                // ShopListType member name, and nothing here catches it.
                var tab = tabs[(ShopListType) Enum.Parse(typeof(ShopListType), item.ItemClass)];
                List<CatalogItem> variants;

                // For example, two Body items both named "Jacket" end up in one "Jacket" list of
                // two, in catalog order.
                if (!tab.TryGetValue(item.DisplayName, out variants))
                {
                    variants = new List<CatalogItem>();
                    tab.Add(item.DisplayName, variants);
                }

                variants.Add(item);
            }

            // Requested only from the catalog callback, so the two downloads run one after the
            // other, never together.
            PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), OnGetTitleData, OnPlayFabError);
        }

        private void OnGetTitleData(GetTitleDataResult result)
        {
            var configs = PlayFabConfigs.Instance;
            // The Data indexer throws if either key is missing from the title data.
            var missions = JsonUtility.FromJson<MissionsConfig>(result.Data[MISSIONS_KEY]);
            var achievements = JsonUtility.FromJson<AchievementsConfig>(result.Data[ACHIEVEMENTS_KEY]);

            configs.AchievementsDictionary.Clear();
            foreach (var achievement in achievements.AchievementsList)
            {
                // Add throws if two achievements share a Level.
                configs.AchievementsDictionary.Add(achievement.Level, achievement);
            }

            // MissionsList keeps the MissionType order: Run, Fly, Jump, Dodge.
            configs.MissionsList.Clear();
            FillMissions(configs.RunMissionsDictionay, missions.RunMissionsList, configs.MissionsList);
            FillMissions(configs.FlyMissionsDictionay, missions.FlyMissionsList, configs.MissionsList);
            FillMissions(configs.JumpMissionsDictionay, missions.JumpMissionsList, configs.MissionsList);
            FillMissions(configs.DodgeMissionsDictionay, missions.DodgeMissionsList, configs.MissionsList);

            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppReadyState>();
        }

        /// <summary>
        /// Clears one mission type's dictionary, keys it by Level (a repeated Level throws), then
        /// appends that same dictionary object to MissionsList, so the list and the named
        /// dictionaries share instances.
        /// </summary>
        private static void FillMissions(Dictionary<Level, MissionsItemData> dictionary, List<MissionsItemData> items,
            List<Dictionary<Level, MissionsItemData>> missionsList)
        {
            dictionary.Clear();
            foreach (var item in items)
            {
                dictionary.Add(item.Level, item);
            }

            missionsList.Add(dictionary);
        }

        /// <summary>
        /// AppPlayFabErrorState applies AppLoginState after its delay, so a failure here restarts
        /// the whole load from the inventory request.
        /// </summary>
        private void OnPlayFabError(PlayFabError error)
        {
            MonoLog.Log(MonoLogChannel.Error, "Downloading resources failed: " + error.ErrorMessage);
            MonoSingleton<AppController>.Instance.StateMachine.ApplyState<AppPlayFabErrorState>();
        }
    }
}
