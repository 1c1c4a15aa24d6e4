using System;
using Assets.Source.RBR.UI.MainMenu.Achievements.Domain;
using RBR;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.RBR.UI.MainMenu.Achievements.Components
{
    /// <summary>
    /// One achievement row. Its claim button shows only while the reward is unlocked and not yet
    /// collected.
    /// </summary>
    public sealed class AchivementsItemBehaviour : MonoBehaviour
    {
        public Text Stars;
        public Text Coins;
        public Button ClaimButton;

        private AchievementsItemData _data;

        public event Action<AchievementsItemData> CoinsReceived;

        /// <summary>
        /// The template is never set up, so its claim button stays hidden.
        /// </summary>
        private void Awake()
        {
            ClaimButton.gameObject.SetActive(false);
        }

        public void Setup(AchievementsItemData data)
        {
            _data = data;
            Stars.text = data.StarsAmount + " stars";
            Coins.text = data.CoinsAmount + " coins";

            var model = AppController.Instance.Model;
            ClaimButton.gameObject.SetActive(model.Profile.StarsCount >= data.StarsAmount
                && !model.AchievementRewardsCollected.Contains(data.Level));
            ClaimButton.onClick.AddListener(OnClaimClicked);
        }

        /// <summary>
        /// The button hides at once, so a reward is claimed only once.
        /// </summary>
        private void OnClaimClicked()
        {
            ClaimButton.gameObject.SetActive(false);
            CoinsReceived?.Invoke(_data);
        }
    }
}
