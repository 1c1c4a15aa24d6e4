/*
 * Holds the shop's UI references and redraws them from ShopModel each time the controller calls
 * SetChanged. OnModelChanged derives the unlocked flag from the profile, picks Buy or Equip,
 * labels and prices the item, and finally hands the selected body and head to the character
 * preview.
 */
using System.Collections.Generic;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using RBR.UI.MainMenu.Shop.Components;
using RBR.UI.MainMenu.Shop.ShopItemColor;
using RBR.UI.MainMenu.Shop.ShopListItem;
using Assets.Source.RBR.UI.MainMenu.Shop.Components;
using Source.RBR.UI.MainMenu.PopUps;
using Source.RBR.UI.MainMenu.Shop.Components;
using Debug = UnityEngine.Debug;

namespace RBR.UI.MainMenu.Shop
{
    public sealed class ShopPopUpView : UIViewWithModel<ShopModel>
    {
        public MainMenuSceneController MenuController;
        public GameObject WaitMessagePopUp;
        
        public NotEnoughCoinsPopUpController NotEnoughCoinsPopUp;

        [Header("Left panel")]
        public ShopSwitchButton[] SwitchButtons;
        public ShopListItemBehaviour ClonableShopItem;
        public ShopListBodyBehaviour BodyItemsList;
        public ShopListHeadBehaviour HeadItemsList;
        public ShopListAbilityBehaviour AbilityItemsList;
        
        /// <summary>
        /// Filled at runtime by ShopPopUpController in body, head, ability order, which the tab
        /// indexes rely on.
        /// </summary>
        [HideInInspector]
        public List<ShopListBehaviour> ShopItemsLists;
        
        [Header("Central panel")]
        public Text Coins;
        public ShopUnitPreviewController UnitPreview;
        public AbilityPreviewBehaviour AbilityPreview;

        public Text SelectedItemName;
        public Text SelectedItemCost;
        
        public Button RightButton;
        public Button LeftButton;
        
        [Header("Right panel")]
        public ShopColorListBehaviour ColorList;
        public ShopItemDescriptionBehaviour AbilityDescription;
        public Button CoinsShopButton;
        
        [Header("Bottom buttons")]
        public Button BuyButton;
        public Button DiscardButton;
        public Button EquipButton;
        public Button BackButton;
        
        protected override void OnModelChanged()
        {
            base.OnModelChanged();

            Coins.text = Model.AppModel.Profile.Coins.ToString();

            // Recomputed on every change from the profile's unlocked ids, so locally recorded
            // purchases show at once.
            Model.IsUnlockedItem = Model.AppModel.Profile.UnlockedItemIds.Contains(Model.CurrentCatalogItem.ItemId);
            
            BuyButton.gameObject.SetActive(!Model.IsUnlockedItem);
            EquipButton.gameObject.SetActive(Model.IsUnlockedItem && Model.CurrentShopList.ListType != ShopListType.Ability);
            
            var currentCatalogItemCustomData = JsonUtility.FromJson<CatalogItemCustomData>(Model.CurrentCatalogItem.CustomData);

            // Only locked bodies on a non-Boy skeleton are hidden by name and tint; for example, a
            // locked Girl body shows LOCKED and calls FadeOut(true), while a locked Boy costume
            // shows its name.
            if (Model.CurrentShopList.ListType == ShopListType.Body
                && SkinGraphicManager.Instance.GetBodyAsset(currentCatalogItemCustomData.BodyType) != BodyAsset.Boy
                && !Model.IsUnlockedItem)
            {
                SelectedItemName.text = "LOCKED";
                UnitPreview.FadeOut(true);
            }
            else
            {
                SelectedItemName.text = Model.CurrentCatalogItem.DisplayName;
                UnitPreview.FadeOut(false);
            }

            // The price shown is the CO currency entry; a catalog item without one makes the
            // dictionary lookup throw.
            SelectedItemCost.text = Model.CurrentCatalogItem.VirtualCurrencyPrices["CO"].ToString();
            
            UnitPreview.ApplyCombinedOutfit(Model.SelectedBodyType, Model.SelectedHeadType);
        }
    }
}
