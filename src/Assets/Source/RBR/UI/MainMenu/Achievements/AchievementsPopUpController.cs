using System.Collections.Generic;

using UnityEngine;

using PlayFab.ClientModels;

using SyroLio.Core;
using SyroLio.UI;

using RBR;
using RBR.UI;
using RBR.UI.Game;
using Assets.Source.RBR.UI.MainMenu.Achievements.Components;
using Assets.Source.RBR.UI.MainMenu.Achievements.Domain;
using RBR.Net;


namespace Assets.Source.RBR.UI.MainMenu.Achievements
{
    /// <summary>
    /// Lists one item per configured achievement and credits coin rewards through the web gateway.
    /// </summary>
    public sealed class AchievementsPopUpController : UIPopUpController
    {
        public AchievementsPopUpView View;
        public List<AchivementsItemBehaviour> _achivementsList;

        private AchievementsItemData _achievementsData;

        public AchievementsPopUpController()
            : base()
        {
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // Rebuilt on every open. OnClose unsubscribes and destroys these items, so reopening
            // does not leave duplicates.
            _achivementsList = new List<AchivementsItemBehaviour>();

            foreach (AchievementsItemData item in MonoSingleton<PlayFabConfigs>.Instance.AchievementsDictionary.Values)
            {
                AchivementsItemBehaviour achievement = Instantiate<AchivementsItemBehaviour>(View.ClonnableItem, View.ContentHolder);
                achievement.Setup(item);
                achievement.CoinsReceived += OnCoinsRecieved;
                _achivementsList.Add(achievement);
            }

            View.CloseButton.onClick.AddListener(Close);
        }

        protected override void OnClose()
        {
            base.OnClose();

            foreach (AchivementsItemBehaviour item in _achivementsList)
            {
                item.CoinsReceived -= OnCoinsRecieved;
                Destroy(item.gameObject);
            }
        }

        private void OnCoinsRecieved(AchievementsItemData data)
        {
            // Only the most recent claim is kept. If a second claim arrives before the first
            // confirmation, the wrong level can be recorded.
            _achievementsData = data;

            // Subscribes just before the request, so the confirmation for this claim records the
            // reward level.
            MonoSingleton<RBRWebServerGateway>.Instance.OnCoinsChanged += OnCoinsBought;
            MonoSingleton<RBRWebServerGateway>.Instance.UpdatePlayerCoins(data.CoinsAmount, true);
        }

        private void OnCoinsBought()
        {
            // Unsubscribes first, so each claim is recorded only once.
            MonoSingleton<RBRWebServerGateway>.Instance.OnCoinsChanged -= OnCoinsBought;
            
            MonoSingleton<AppController>.Instance.Model.AchievementRewardsCollected.Add(_achievementsData.Level);
            MonoSingleton<AppController>.Instance.Model.SetChanged();
        }

        protected override void OnAndroidBackButtonClicked()
        {
            base.OnAndroidBackButtonClicked();

            Close();
        }
    }
}
