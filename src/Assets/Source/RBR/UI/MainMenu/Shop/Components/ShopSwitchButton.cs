using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.RBR.UI.MainMenu.Shop.Components
{
    /// <summary>
    /// A shop tab button; Index is the list it opens.
    /// </summary>
    public sealed class ShopSwitchButton : MonoBehaviour
    {
        public Button TabButton;

        public int Index { get; set; }

        public event Action<int> ButtonClicked;

        private void Awake()
        {
            TabButton.onClick.AddListener(OnTabClicked);
        }

        /// <summary>
        /// The open tab cannot be pressed again.
        /// </summary>
        public void SetButtonActive(bool isActive)
        {
            TabButton.interactable = !isActive;
        }

        private void OnTabClicked()
        {
            ButtonClicked?.Invoke(Index);
        }
    }
}
