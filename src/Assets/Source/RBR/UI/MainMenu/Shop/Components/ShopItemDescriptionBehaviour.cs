using PlayFab.ClientModels;
using RBR.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.RBR.UI.MainMenu.Shop.Components
{
    /// <summary>
    /// Compares the bought ability level with the one on offer.
    /// </summary>
    public sealed class ShopItemDescriptionBehaviour : MonoBehaviour
    {
        public Text EquippedDescription;
        public Text ChosenDescription;

        /// <param name="equipped">The bought level, or null when none is.</param>
        public void UpdateDescriptions(CatalogItem equipped, CatalogItem chosen)
        {
            EquippedDescription.text = equipped == null ? "Not bought" : Describe(equipped);
            ChosenDescription.text = Describe(chosen);
        }

        private static string Describe(CatalogItem catalogItem)
        {
            var abilityData = JsonUtility.FromJson<AbilityItemCustomData>(catalogItem.CustomData);

            return string.Format("{0}: {1} s", catalogItem.DisplayName, abilityData.Duration);
        }
    }
}
