/*
 * Builds the achievements popup by cloning one list item per entry in the achievements dictionary
 * of PlayFabConfigs, and turns each item's coin claim into a coin update request on the web server
 * gateway. Claims wait in a queue. A handler on the gateway's OnCoinsChanged event takes the
 * oldest claim, adds its level to AchievementRewardsCollected in the app model and marks the model
 * changed. OnClose undoes what OnStart set up: it unsubscribes and destroys each cloned item and
 * removes the close listener.
 */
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
    public sealed class AchievementsPopUpController : UIPopUpController
    {
        public AchievementsPopUpView View;
        public List<AchivementsItemBehaviour> _achivementsList;

        private readonly Queue<AchievementsItemData> _achievementsData = new Queue<AchievementsItemData>();

        public AchievementsPopUpController()
            : base()
        {
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // The list is rebuilt on each start, and OnClose destroys everything it holds, so
            // items never pile up across openings.
            _achivementsList = new List<AchivementsItemBehaviour>();

            foreach (AchievementsItemData item in MonoSingleton<PlayFabConfigs>.Instance.AchievementsDictionary.Values)
            {
                // Each clone of the template item is parented under ContentHolder, which is the
                // scroll content of the popup.
                AchivementsItemBehaviour achievement = Instantiate<AchivementsItemBehaviour>(View.ClonnableItem, View.ContentHolder);
                achievement.Setup(item);
                // This is paired with the unsubscribe in OnClose, which runs before the item is
                // destroyed.
                achievement.CoinsReceived += OnCoinsRecieved;
                _achivementsList.Add(achievement);
            }

            // Removed again in OnClose, so reopening the popup does not stack duplicate Close
            // listeners.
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

            View.CloseButton.onClick.RemoveListener(Close);
        }

        private void OnCoinsRecieved(AchievementsItemData data)
        {
            // Claims wait in order, so each confirmation records the level of the oldest claim.
            _achievementsData.Enqueue(data);

            // Subscribes once for the first pending claim, so a confirmation records one level.
            if (_achievementsData.Count == 1)
            {
                MonoSingleton<RBRWebServerGateway>.Instance.OnCoinsChanged += OnRewardCoinsAdded;
            }
            MonoSingleton<RBRWebServerGateway>.Instance.UpdatePlayerCoins(data.CoinsAmount, true);
        }

        /// <summary>
        /// Count is checked before Dequeue, so a count of 1 means this is the last pending claim.
        /// Example with claims A then B: A subscribes at count 1, and B adds none at count 2. The
        /// first confirmation sees count 2, stays subscribed and records A's level. The second sees
        /// count 1, unsubscribes and records B's level.
        /// </summary>
        private void OnRewardCoinsAdded()
        {
            // Unsubscribes after the last pending claim, so each claim is recorded only once.
            if (_achievementsData.Count == 1)
            {
                MonoSingleton<RBRWebServerGateway>.Instance.OnCoinsChanged -= OnRewardCoinsAdded;
            }
            
            MonoSingleton<AppController>.Instance.Model.AchievementRewardsCollected.Add(_achievementsData.Dequeue().Level);
            MonoSingleton<AppController>.Instance.Model.SetChanged();
        }

        protected override void OnAndroidBackButtonClicked()
        {
            base.OnAndroidBackButtonClicked();

            Close();
        }
    }
}
