/*
 * Runs the shop pop-up: it fills the body, head and ability lists from the PlayFab catalog and
 * tracks the selected tab, item and color variant in a ShopModel. It then calls SetChanged so
 * ShopPopUpView redraws prices, buttons and the character preview. Tabs are addressed by index,
 * and the lists, switch buttons and tab branches all assume 0 is body, 1 is head and 2 is ability.
 * Buying goes through PlayFabClientAPI.PurchaseItem and equipping through RBRWebServerGateway.
 * Both show a wait pop-up until their callback arrives, then apply the same change to the local
 * profile.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RBR.UI.MainMenu.CoinsShop;
using Source.RBR.UI.MainMenu.PopUps;
using RBR.UI.MainMenu.Shop;
using RBR.UI.MainMenu.Shop.Components;
using RBR.UI.MainMenu.Shop.ShopItemColor;
using RBR.UI.MainMenu.Shop.ShopListItem;
using SyroLio.UI;
using UnityEngine;
using SyroLio.Commands;
using SyroLio.Core;
using RBR.Net;
using RBR.Net.Auth;
using RBR.Net.Commands;
using RBR.UI;
using Source.RBR.UI.MainMenu.Shop.Components;

namespace RBR.UI.MainMenu.Shop
{
    public sealed class ShopPopUpController : UIPopUpController
    {
        public ShopPopUpView View;
        public ShopModel Model;

        /// <summary>
        /// Lists are built before the model and the first tab selection because both read
        /// View.BodyItemsList and View.ShopItemsLists.
        /// </summary>
        protected override void Start()
        {
            View.ShopItemsLists = new List<ShopListBehaviour>();
            
            // Call order fixes list positions in ShopItemsLists: body 0, head 1, ability 2,
            // matching the switch button indexes.
            CreateShopLists(
                PlayFabCatalogItems.Instance.BodyCatalogDictionary,
                View.BodyItemsList);
            CreateShopLists(
                PlayFabCatalogItems.Instance.HeadCatalogDictionary,
                View.HeadItemsList);
            CreateShopLists(
                PlayFabCatalogItems.Instance.AbilityCatalogDictionary,
                View.AbilityItemsList);
            
            View.BodyItemsList.UpdateItemsLables();
            
            // Each button carries its own index so one handler serves every tab; SwitchButtons
            // must not outnumber ShopItemsLists.
            for (var i = 0; i < View.SwitchButtons.Length; i++)
            {
                View.SwitchButtons[i].Index = i;
                View.SwitchButtons[i].ButtonClicked += OnSwitchButtonClicked;
            }

            View.Model = new ShopModel(AppController.Instance.Model, View.BodyItemsList);

            // Model has to be set before OnSwitchButtonClicked(0), since each handler reads
            // Model.CurrentShopList.
            Model = View.Model;
            Model.SetChanged();
            
            // Opens the body tab and selects its highlighted item.
            OnSwitchButtonClicked(0);
            
            View.BackButton.onClick.AddListener(OnBackClick);
            View.BuyButton.onClick.AddListener(OnBuyButtonClick);
            View.EquipButton.onClick.AddListener(OnEquipClick);
            View.RightButton.onClick.AddListener(OnRightButtonClicked);
            View.LeftButton.onClick.AddListener(OnLeftButtonClicked);
            View.CoinsShopButton.onClick.AddListener(OnCoinsShopClicked);
        }

        /// <summary>
        /// Undoes Start: detaches handlers and destroys the item clones made by CreateShopLists,
        /// leaving the ClonableShopItem template alone.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            
            for (var i = 0; i < View.SwitchButtons.Length; i++)
            {
                View.SwitchButtons[i].ButtonClicked -= OnSwitchButtonClicked;
            }

            for (var i = 0; i < View.ShopItemsLists.Count; i++)
            {
                for (var j = 0; j < View.ShopItemsLists[i].ListItems.Count; j++)
                {
                    View.ShopItemsLists[i].ListItems[j].ShopItemClicked -= OnShopItemClicked;
                    Destroy(View.ShopItemsLists[i].ListItems[j].gameObject);
                }
            }
            
            View.BackButton.onClick.RemoveListener(OnBackClick);
            View.BuyButton.onClick.RemoveListener(OnBuyButtonClick);
            View.EquipButton.onClick.RemoveListener(OnEquipClick);
            View.RightButton.onClick.RemoveListener(OnRightButtonClicked);
            View.LeftButton.onClick.RemoveListener(OnLeftButtonClicked);
            View.CoinsShopButton.onClick.RemoveListener(OnCoinsShopClicked);
            
            View.Model.ReleaseResources();
        }

        /// <summary>
        /// Creates one item per dictionary key, in key enumeration order, under itemsList's
        /// RectTransform. The key becomes the label, and its catalog item list becomes the item's
        /// color variants. Index is the position within this list and later becomes
        /// CurrentShopListItemIndex; for example, keys A and B give items with Index 0 and 1.
        /// </summary>
        private void CreateShopLists(Dictionary<string, List<CatalogItem>> catalogDictionary,
            ShopListBehaviour itemsList)
        {
            var dictionaryKeys = new List<string>(catalogDictionary.Keys);
            
            ShopListItemBehaviour shopItem;
            
            for (var j = 0; j < dictionaryKeys.Count; j++)
            {
                shopItem = Object.Instantiate(
                    View.ClonableShopItem,
                    itemsList.gameObject.GetComponent<RectTransform>());
                
                shopItem.Lalel.text = dictionaryKeys[j];
                shopItem.CatalogItems = catalogDictionary[dictionaryKeys[j]];
                shopItem.Index = j;
                
                shopItem.ShopItemClicked += OnShopItemClicked;
                
                itemsList.ListItems.Add(shopItem);
            }
            
            View.ShopItemsLists.Add(itemsList);
        }

        // Event Handlers

        private void OnShopItemClicked(ShopListItemBehaviour item, int index)
        {
            Model.CurrentShopList.HighlightSelectedItem(item);

            Model.CurrentShopListItemIndex = index;

            if (Model.CurrentShopList.ListType == ShopListType.Ability)
            {
                Model.CurrentCatalogItem = View.AbilityItemsList.GetNextAbilityCatalogItem(item);
            }
            else
            {
                Model.CurrentCatalogItem = item.CatalogItems[0];
            }

            // Body and head types are read from the first variant here; a color click then
            // overrides them with its own variant's data.
            var currentCatalogItemCustomData = JsonUtility.FromJson<CatalogItemCustomData>(item.CatalogItems[0].CustomData);

            if (Model.CurrentShopList.ListType == ShopListType.Body)
            {
                Model.SelectedBodyType = currentCatalogItemCustomData.BodyType;
            }
            else if (Model.CurrentShopList.ListType == ShopListType.Head)
            {
                Model.SelectedHeadType = currentCatalogItemCustomData.HeadType;
            }

            // Abilities have no color variants, so they refresh the description panel instead.
            if (Model.CurrentShopList.ListType == ShopListType.Ability)
            {
                UpdateDescriptionPanel();
            }
            else
            {
                CheckToActivateColorPanel(item);
            }
            
            Model.SetChanged();
        }

        /// <summary>
        /// Shows only the chosen tab's list and button, then selects the list's highlighted item
        /// once HighlightEquipped has run.
        /// </summary>
        private void OnSwitchButtonClicked(int index)
        {
            for (var i = 0; i < View.SwitchButtons.Length; i++)
            {
                View.SwitchButtons[i].SetButtonActive(i == index);
                View.ShopItemsLists[i].gameObject.SetActive(i == index);
            }

            Model.CurrentShopList = View.ShopItemsLists[index];
            var shopList = Model.CurrentShopList;

            shopList.HighlightEquipped();

            OnShopItemClicked(shopList.ListItems[shopList.HighlightedItemIndex],
                shopList.HighlightedItemIndex);

            // The body tab resets the head to the equipped one and the head tab resets the body,
            // so the preview pairs the browsed item with what the player wears. These overrides
            // follow OnShopItemClicked's SetChanged, so the final SetChanged redraws with them.
            if (index == 0)
            {
                Model.SelectedHeadType = AppController.Instance.Model.Profile.EquippedHeadType;
            }
            else if (index == 1)
            {
                Model.SelectedBodyType = AppController.Instance.Model.Profile.EquippedBodyType;
                View.HeadItemsList.SetItemsInteractible();
            }
            else if (index == 2)
            {
                // Hidden here because an ability selection never reaches
                // CheckToActivateColorPanel.
                View.ColorList.gameObject.SetActive(false);
                View.AbilityItemsList.UpdateAbilityLevels();
            }

            // The character preview shows on body and head tabs, while the ability preview and
            // description show on tab 2.
            View.UnitPreview.gameObject.SetActive(index != 2);
            View.AbilityPreview.gameObject.SetActive(index == 2);
            View.AbilityDescription.gameObject.SetActive(index == 2);
            
            Model.SetChanged();
        }
        
        /// <summary>
        /// Shows color choices only for items with more than one variant. Every color item is first
        /// hidden and unsubscribed so repeated selections don't stack handlers. Slots are then
        /// filled up to the smaller of the two counts; for example, 3 variants and 5 slots show
        /// slots 0 to 2. Selecting slot 0 at the end makes the first variant current.
        /// </summary>
        private void CheckToActivateColorPanel(ShopListItemBehaviour item)
        {
            View.ColorList.gameObject.SetActive(item.CatalogItems.Count > 1);
            
            foreach (var colorItem in View.ColorList.ListItems)
            {
                colorItem.gameObject.SetActive(false);
                colorItem.ColorItemClicked -= OnColorClicked;
            }
            
            if (item.CatalogItems.Count == 1)
            {
                return;
            }
            
            for (var i = 0; i < View.ColorList.ListItems.Count; i++)
            {
                if (i >= item.CatalogItems.Count)
                {
                    continue;
                }

                View.ColorList.ListItems[i].gameObject.SetActive(true);
                View.ColorList.ListItems[i].InitItem(item.CatalogItems[i]);
                View.ColorList.ListItems[i].ColorItemClicked += OnColorClicked;
            }
            
            OnColorClicked(View.ColorList.ListItems[0]);
        }

        /// <summary>
        /// Compares the equipped ability for the selected list item with the chosen catalog item;
        /// the preview image is keyed by the chosen item's first tag.
        /// </summary>
        private void UpdateDescriptionPanel()
        {
            var equippedAbilityCatalogItem = View.AbilityItemsList.GetEquippedAbility(
                Model.CurrentShopList.ListItems[Model.CurrentShopListItemIndex]);

            var choosenCatalogItem = Model.CurrentCatalogItem;

            View.AbilityDescription.UpdateDescriptions(equippedAbilityCatalogItem, choosenCatalogItem);
            View.AbilityPreview.UpdateImagePreview(Model.CurrentCatalogItem.Tags[0]);
        }

        /// <summary>
        /// Makes the clicked variant current and, on body and head tabs, takes the selected type
        /// from that variant's custom data.
        /// </summary>
        private void OnColorClicked(ShopItemColorBehaviour item)
        {
            View.ColorList.HighlightSelectedItem(item);

            Model.CurrentCatalogItem = item.CatalogItem;

            var currentCatalogItemCustomData = JsonUtility.FromJson<CatalogItemCustomData>(item.CatalogItem.CustomData);

            if (Model.CurrentShopList.ListType == ShopListType.Body)
            {
                Model.SelectedBodyType = currentCatalogItemCustomData.BodyType;
            }
            else if (Model.CurrentShopList.ListType == ShopListType.Head)
            {
                Model.SelectedHeadType = currentCatalogItemCustomData.HeadType;
            }
            
            Model.SetChanged();
        }
        
        private void OnRightButtonClicked()
        {
            // Wraps around: with 4 items, index 3 goes to 0.
            if (Model.CurrentShopListItemIndex == Model.CurrentShopList.ListItems.Count - 1)
            {
                Model.CurrentShopListItemIndex = 0;
            }
            else
            {
                Model.CurrentShopListItemIndex += 1;
            }
            
            OnShopItemClicked(Model.CurrentShopList.ListItems[Model.CurrentShopListItemIndex],
                Model.CurrentShopListItemIndex);
        }
        
        private void OnLeftButtonClicked()
        {
            // Wraps around: with 4 items, index 0 goes to 3.
            if (Model.CurrentShopListItemIndex == 0)
            {
                Model.CurrentShopListItemIndex = Model.CurrentShopList.ListItems.Count - 1 ;
            }
            else
            {
                Model.CurrentShopListItemIndex -= 1;
            }
            
            OnShopItemClicked(Model.CurrentShopList.ListItems[Model.CurrentShopListItemIndex],
                Model.CurrentShopListItemIndex);
        }
        
        /// <summary>
        /// Buys the current catalog item in the CO virtual currency at its catalog price; the
        /// result arrives later in OnItemPurchased or LogFailure.
        /// </summary>
        private void OnBuyButtonClick()
        {
            SetWaitMessagePopUpActive(true);
            
            PurchaseItemRequest purchaseRequest = new PurchaseItemRequest();
            
            purchaseRequest.CatalogVersion = Model.CurrentCatalogItem.CatalogVersion;
            purchaseRequest.ItemId = Model.CurrentCatalogItem.ItemId;
            purchaseRequest.Price = (int)Model.CurrentCatalogItem.VirtualCurrencyPrices["CO"];
            purchaseRequest.VirtualCurrency = "CO";

            PlayFabClientAPI.PurchaseItem(purchaseRequest, OnItemPurchased, LogFailure);
        }
        
        private void OnItemPurchased(PurchaseItemResult purchaseItemResult)
        {
            SetWaitMessagePopUpActive(false);
            
            Debug.Log(Model.CurrentCatalogItem.DisplayName + " purchased");

            var appModel = View.Model.AppModel;

            // Applies the purchase locally: coins drop by the paid price and the item id joins the
            // unlocked set, which OnModelChanged reads to swap Buy for Equip.
            appModel.Profile.Coins -=
                (int)Model.CurrentCatalogItem.VirtualCurrencyPrices["CO"];

            appModel.Profile.UnlockedItemIds.Add(Model.CurrentCatalogItem.ItemId);
            
            View.BodyItemsList.UpdateItemsLables();

            // An ability purchase raises its level. Every power-up model of the same type takes
            // the bought Duration, and the current item moves to what GetNextAbilityCatalogItem
            // now returns so the panel offers the following upgrade.
            if (Model.CurrentShopList.ListType == ShopListType.Ability)
            {
                var abilityCatalogItemCustomData = JsonUtility.FromJson<AbilityItemCustomData>(Model.CurrentCatalogItem.CustomData);
                
                foreach (var powerUpModel in appModel.PowerUpModelsList)
                {
                    if (abilityCatalogItemCustomData.Type == powerUpModel.Type)
                    {
                        powerUpModel.Duration = abilityCatalogItemCustomData.Duration;
                    }
                }
                
                View.AbilityItemsList.UpdateAbilityLevels();
                
                Model.CurrentCatalogItem = View.AbilityItemsList.GetNextAbilityCatalogItem(
                    Model.CurrentShopList.ListItems[Model.CurrentShopListItemIndex]);
                
                UpdateDescriptionPanel();
                Model.SetChanged();
            }
            
            appModel.SetChanged();
        }
        
        /// <summary>
        /// Every failure hides the wait pop-up and logs the report; only InsufficientFunds opens
        /// the not-enough-coins pop-up, with the preview hidden while it is open.
        /// </summary>
        private void LogFailure(PlayFabError error)
        {
            SetWaitMessagePopUpActive(false);

            if (error.Error == PlayFabErrorCode.InsufficientFunds)
            {
                View.UnitPreview.gameObject.SetActive(false);
                View.MenuController.OpenPopUp<NotEnoughCoinsPopUpController>();
                // These listeners are added on each such failure and removed by whichever of the
                // two handlers runs.
                View.NotEnoughCoinsPopUp.CloseButton.onClick.AddListener(OnCloseNotEnoughCoinsPopUp);
                View.NotEnoughCoinsPopUp.OpenCoinsShopButton.onClick.AddListener(CloseNotEnoughCoinsPopUp);
            }
            
            Debug.LogError(error.GenerateErrorReport());
        }
        
        private void OnCloseNotEnoughCoinsPopUp()
        {
            View.NotEnoughCoinsPopUp.CloseButton.onClick.RemoveListener(OnCloseNotEnoughCoinsPopUp);
            View.NotEnoughCoinsPopUp.OpenCoinsShopButton.onClick.RemoveListener(CloseNotEnoughCoinsPopUp);
            // The preview comes back except on the ability tab.
            View.UnitPreview.gameObject.SetActive(Model.CurrentShopList.ListType != ShopListType.Ability);
        }
        
        /// <summary>
        /// Going to the coins shop closes this pop-up and detaches both listeners before opening
        /// the shop.
        /// </summary>
        private void CloseNotEnoughCoinsPopUp()
        {
            View.NotEnoughCoinsPopUp.Close();
            View.NotEnoughCoinsPopUp.OpenCoinsShopButton.onClick.RemoveListener(CloseNotEnoughCoinsPopUp);
            View.NotEnoughCoinsPopUp.CloseButton.onClick.RemoveListener(OnCloseNotEnoughCoinsPopUp);
            
            OnCoinsShopClicked();
        }
        
        private void OnBackClick()
        {
            Close();
        }

        /// <summary>
        /// The preview stays hidden while the coins shop is open; OnCoinsShopClosed restores it
        /// when the open command responds.
        /// </summary>
        private void OnCoinsShopClicked()
        {
            View.UnitPreview.gameObject.SetActive(false);
            View
                .MenuController
                .OpenPopUp<CoinsShopPopUpController>()
                .AddResponder(new Responder<PopUpOpenCommand>(OnCoinsShopClosed));
        }
        
        private void OnCoinsShopClosed(PopUpOpenCommand obj)
        {
            View.UnitPreview.gameObject.SetActive(Model.CurrentShopList.ListType != ShopListType.Ability);
        }

        /// <summary>
        /// Sends the equip change to the server; profile fields only change once
        /// OnPlayerDataUpdated runs.
        /// </summary>
        public void OnEquipClick()
        {
            SetWaitMessagePopUpActive(true);

            var currentCatalogItemCustomData = JsonUtility.FromJson<CatalogItemCustomData>(Model.CurrentCatalogItem.CustomData);
            // BodyType is parsed for head items too, but it only matters in the body tab branch.
            var bodyAssetType = SkinGraphicManager.Instance.GetBodyAsset(currentCatalogItemCustomData.BodyType);
            
            var playFabPlayerData = new List<PlayFabPlayerDataItem>();

            if (Model.CurrentShopList.ListType == ShopListType.Body)
            {
                if (bodyAssetType == BodyAsset.Boy)
                {
                    playFabPlayerData.Add(new PlayFabPlayerDataItem
                    {
                        DataType = PlayerDataType.EquippedBodyType,
                        Value = currentCatalogItemCustomData.BodyType.ToString()
                    });
                }
                else
                {
                    // A non-Boy body also resets the head to Standard, because only the Boy
                    // skeleton supports head swaps in the preview.
                    playFabPlayerData.Add(new PlayFabPlayerDataItem
                    {
                        DataType = PlayerDataType.EquippedBodyType,
                        Value = currentCatalogItemCustomData.BodyType.ToString()
                    });
                    playFabPlayerData.Add(new PlayFabPlayerDataItem
                    {
                        DataType = PlayerDataType.EquippedHeadType,
                        Value = HeadType.Standard.ToString()
                    });
                }
            }
            else if (Model.CurrentShopList.ListType == ShopListType.Head)
            {
                playFabPlayerData.Add(new PlayFabPlayerDataItem
                {
                    DataType = PlayerDataType.EquippedHeadType,
                    Value = currentCatalogItemCustomData.HeadType.ToString()
                });
            }
            
            // Subscribing before the request means a quick callback is not missed; the handler
            // unsubscribes itself.
            RBRWebServerGateway.Instance.OnPlayerDataUpdated += OnPlayerDataUpdated;
            RBRWebServerGateway.Instance.UpdatePlayerData(playFabPlayerData);
        }

        /// <summary>
        /// Applies to the local profile the same changes sent in OnEquipClick, then re-highlights
        /// the equipped item and notifies app model listeners.
        /// </summary>
        private void OnPlayerDataUpdated()
        {
            RBRWebServerGateway.Instance.OnPlayerDataUpdated -= OnPlayerDataUpdated;
            SetWaitMessagePopUpActive(false);
            
            var currentCatalogItemCustomData = JsonUtility.FromJson<CatalogItemCustomData>(Model.CurrentCatalogItem.CustomData);
            var bodyAsset = SkinGraphicManager.Instance.GetBodyAsset(currentCatalogItemCustomData.BodyType);
            
            if (Model.CurrentShopList.ListType == ShopListType.Body)
            {
                View.Model.AppModel.Profile.EquippedBodyType = currentCatalogItemCustomData.BodyType;
                
                if (bodyAsset != BodyAsset.Boy)
                {
                    View.Model.AppModel.Profile.EquippedHeadType = HeadType.Standard;
                }
            }
            else if (Model.CurrentShopList.ListType == ShopListType.Head)
            {
                View.Model.AppModel.Profile.EquippedHeadType = currentCatalogItemCustomData.HeadType;
            }
            
            Model.CurrentShopList.HighlightEquipped();
            View.Model.AppModel.SetChanged();
        }

        /// <summary>
        /// The preview is visible only while no wait pop-up shows and the tab is not ability.
        /// </summary>
        private void SetWaitMessagePopUpActive(bool isActive)
        {
            View.WaitMessagePopUp.SetActive(isActive);
            View.UnitPreview.gameObject.SetActive(
                !isActive && Model.CurrentShopList.ListType != ShopListType.Ability);
        }
        
        /// <summary>
        /// The Android back button closes the pop-up, like the back button does.
        /// </summary>
        protected override void OnAndroidBackButtonClicked()
        {
            base.OnAndroidBackButtonClicked();
            Close();
        }
    }
}
