using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.MainMenu.Shop.ShopListItem
{
    /// <summary>
    /// One shop row: a catalog key with its colour variants (or ability levels).
    /// </summary>
    public sealed class ShopListItemBehaviour : MonoBehaviour
    {
        public Button ItemButton;
        public Text Lalel;
        public Text Status;
        public Image Highlight;

        public List<CatalogItem> CatalogItems;
        public int Index;

        public event Action<ShopListItemBehaviour, int> ShopItemClicked;

        private void Awake()
        {
            ItemButton.onClick.AddListener(OnItemClicked);
        }

        /// <summary>
        /// The label is set after cloning, so the button takes the row's name (without spaces)
        /// here, which tells the rows apart.
        /// </summary>
        private void Start()
        {
            ItemButton.gameObject.name = Lalel.text.Replace(" ", "");
        }

        private void OnItemClicked()
        {
            ShopItemClicked?.Invoke(this, Index);
        }
    }
}
