/*
 * Each click of the watch button subscribes to the ads service's result event and shows a rewarded
 * video, and a Finished result credits VIDEO_REWARD_COINS through the web server gateway.
 * Listeners added in OnStart come off in OnClose, and the Android back button closes the pop-up.
 */
using Assets.Source.SyroLio.AdsService;
using SyroLio.UI;
using RBR.Net;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Assets.Source.RBR.UI.MainMenu.FreeCoins
{
    /// <summary>
    /// Credits a fixed number of coins for each rewarded video watched to the end.
    /// </summary>
    public sealed class FreeCoinsPopUpController : UIPopUpController
    {
        private const int VIDEO_REWARD_COINS = 50;

        public Button WatchVideoButton;
        public Button CloseButton;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            WatchVideoButton.onClick.AddListener(OnWatchVideoClicked);
            CloseButton.onClick.AddListener(Close);
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Removing exactly the listeners OnStart added means that opening the pop-up again
            // does not stack a second handler on each button.
            WatchVideoButton.onClick.RemoveListener(OnWatchVideoClicked);
            CloseButton.onClick.RemoveListener(Close);
        }

        private void OnWatchVideoClicked()
        {
            // The handler unsubscribes on its first result, so one video credits once.
            UnityAdsService.Instance.AdShowResult += OnAdShowResult;
            UnityAdsService.Instance.ShowRewardedVideoAd();
        }

        private void OnAdShowResult(ShowResult result)
        {
            UnityAdsService.Instance.AdShowResult -= OnAdShowResult;

            // Skipped and Failed results credit nothing.
            if (result == ShowResult.Finished)
            {
                RBRWebServerGateway.Instance.UpdatePlayerCoins(VIDEO_REWARD_COINS, true);
            }
        }

        protected override void OnAndroidBackButtonClicked()
        {
            base.OnAndroidBackButtonClicked();
            Close();
        }
    }
}
