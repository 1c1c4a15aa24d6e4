using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using RBR;
using RBR.UI;
using RBR.UI.MainMenu.Shop;
using RBR.UI.MainMenu.Shop.ShopListItem;
using UnityEngine;

namespace Source.RBR.UI.MainMenu.Shop.Components
{
    /// <summary>
    /// One row per power-up; its catalog items are the levels, bought one after the other.
    /// </summary>
    public sealed class ShopListAbilityBehaviour : ShopListBehaviour
    {
        public override ShopListType ListType => ShopListType.Ability;

        /// <summary>
        /// The lowest level not bought yet, or the top level once all are bought.
        /// </summary>
        public CatalogItem GetNextAbilityCatalogItem(ShopListItemBehaviour item)
        {
            var levels = GetLevels(item);

            return levels.FirstOrDefault(x => !IsUnlocked(x)) ?? levels[levels.Count - 1];
        }

        /// <summary>
        /// The highest level bought, or null when none is.
        /// </summary>
        public CatalogItem GetEquippedAbility(ShopListItemBehaviour item)
        {
            return GetLevels(item).LastOrDefault(IsUnlocked);
        }

        /// <summary>
        /// Shows each power-up's bought level and sets that level on its power-up model.
        /// </summary>
        public void UpdateAbilityLevels()
        {
            foreach (var item in ListItems)
            {
                var equipped = GetEquippedAbility(item);

                item.Status.text = string.Format("Level {0}/{1}",
                    equipped == null ? 0 : GetLevels(item).IndexOf(equipped) + 1, item.CatalogItems.Count);

                if (equipped == null)
                {
                    continue;
                }

                var abilityData = GetAbilityData(equipped);

                foreach (var powerUpModel in AppController.Instance.Model.PowerUpModelsList)
                {
                    if (powerUpModel.Type == abilityData.Type)
                    {
                        powerUpModel.Level = abilityData.Level;
                    }
                }
            }
        }

        private static List<CatalogItem> GetLevels(ShopListItemBehaviour item)
        {
            return item.CatalogItems.OrderBy(x => GetAbilityData(x).Level).ToList();
        }

        private static AbilityItemCustomData GetAbilityData(CatalogItem catalogItem)
        {
            return JsonUtility.FromJson<AbilityItemCustomData>(catalogItem.CustomData);
        }
    }
}
