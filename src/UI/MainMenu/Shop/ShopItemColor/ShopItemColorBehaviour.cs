/*
 * A click is passed on as an event that carries the swatch itself, so a listener can read the
 * CatalogItem given by InitItem and pass the swatch to HighlightSelectedItem.
 */
using System;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Shop.ShopItemColor
{
    /// <summary>
    /// A colour swatch: one variant of the selected shop row.
    /// </summary>
    public sealed class ShopItemColorBehaviour : MonoBehaviour
    {
        public Button ColorButton;
        public Image Highlight;

        public CatalogItem CatalogItem { get; private set; }

        public event Action<ShopItemColorBehaviour> ColorItemClicked;

        private void Awake()
        {
            // The listener is added once in Awake and never removed; it lasts as long as the
            // swatch object.
            ColorButton.onClick.AddListener(OnColorClicked);
        }

        public void InitItem(CatalogItem catalogItem)
        {
            CatalogItem = catalogItem;
        }

        private void OnColorClicked()
        {
            ColorItemClicked?.Invoke(this);
        }
    }
}
