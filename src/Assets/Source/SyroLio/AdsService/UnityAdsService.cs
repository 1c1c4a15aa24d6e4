using System;
using SyroLio.Core;
using UnityEngine.Advertisements;

namespace Assets.Source.SyroLio.AdsService
{
    /// <summary>
    /// Rewarded video ads. AdShowResult fires once for each ShowRewardedVideoAd.
    /// </summary>
    public sealed class UnityAdsService : MonoSingleton<UnityAdsService>
    {
        private const string GAME_ID = "<ADS_GAME_ID>";
        private const string REWARDED_VIDEO = "rewardedVideo";

        public event Action<ShowResult> AdShowResult;

        public void InitializeAds()
        {
            if (!Advertisement.isInitialized)
            {
                Advertisement.Initialize(GAME_ID, false);
            }
        }

        public void ShowRewardedVideoAd()
        {
            // A video that is not ready answers Failed.
            Advertisement.Show(REWARDED_VIDEO, new ShowOptions { resultCallback = result => AdShowResult?.Invoke(result) });
        }
    }
}
