using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using RBR;
using RBR.Domain;
using RBR.UI;
using RBR.UI.MainMenu.Shop;
using RBR.UI.MainMenu.Shop.ShopListItem;
using Assets.Source.RBR.UI.MainMenu.Shop.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Source.RBR.UI.MainMenu.Shop.Components
{
    /// <summary>
    /// One shop tab's rows (filled by ShopPopUpController) with the selected and equipped marks.
    /// </summary>
    public abstract class ShopListBehaviour : MonoBehaviour
    {
        public List<ShopListItemBehaviour> ListItems = new List<ShopListItemBehaviour>();

        [SerializeField] private ShopPopUpView _shopView;

        public abstract ShopListType ListType { get; }

        /// <summary>
        /// The row HighlightEquipped marked; a tab opens on it.
        /// </summary>
        public int HighlightedItemIndex { get; private set; }

        protected static PersonProfile Profile => AppController.Instance.Model.Profile;

        /// <summary>
        /// The view's SwitchButtons hold one tab button per list, in ShopListType order. A scene
        /// without the button of this list gets one here, named after the list (BodyTab, HeadTab,
        /// AbilityTab).
        /// </summary>
        private void Awake()
        {
            var index = (int)ListType;
            var buttons = _shopView.SwitchButtons ?? new ShopSwitchButton[0];

            if (buttons.Length > index && buttons[index] != null)
            {
                return;
            }

            if (buttons.Length <= index)
            {
                Array.Resize(ref buttons, index + 1);
            }

            var tab = new GameObject(ListType + "Tab");
            tab.AddComponent<Button>();
            buttons[index] = tab.AddComponent<ShopSwitchButton>();
            tab.transform.SetParent(_shopView.transform);

            _shopView.SwitchButtons = buttons;
        }

        public void HighlightSelectedItem(ShopListItemBehaviour selectedItem)
        {
            foreach (var item in ListItems)
            {
                item.Highlight.enabled = item == selectedItem;
            }
        }

        public void HighlightEquipped()
        {
            HighlightedItemIndex = Math.Max(0, ListItems.FindIndex(IsEquipped));
            HighlightSelectedItem(ListItems[HighlightedItemIndex]);
        }

        /// <summary>
        /// Abilities have no equipped row, so that list opens on its first row.
        /// </summary>
        protected virtual bool IsEquipped(ShopListItemBehaviour item)
        {
            return false;
        }

        protected static bool IsUnlocked(CatalogItem catalogItem)
        {
            return Profile.UnlockedItemIds.Contains(catalogItem.ItemId);
        }

        protected static CatalogItemCustomData GetCustomData(CatalogItem catalogItem)
        {
            return JsonUtility.FromJson<CatalogItemCustomData>(catalogItem.CustomData);
        }
    }
}
