using System;
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Source.SyroLio.InAppService
{
    /// <summary>
    /// Coin packs bought with real money. The service only buys; the caller credits the coins of a paid pack.
    /// </summary>
    public sealed class UnityInAppService : MonoSingleton<UnityInAppService>, IStoreListener
    {
        /// <summary>
        /// Coin-pack product id → coins it gives, in shop order.
        /// </summary>
        public static readonly Dictionary<string, int> CoinPacks = new Dictionary<string, int>
        {
            { "coins_small", 1000 },
            { "coins_medium", 3000 },
            { "coins_large", 10000 }
        };

        private IStoreController _storeController;
        private Action<bool> _onPurchaseDone;

        public void InitializePurchasing()
        {
            if (_storeController != null)
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var productId in CoinPacks.Keys)
            {
                builder.AddProduct(productId, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Buys a coin pack; onDone gets true once it is paid, false when the purchase fails or the store is not ready.
        /// </summary>
        public void BuyProduct(string productId, Action<bool> onDone)
        {
            if (_storeController == null)
            {
                onDone(false);
                return;
            }

            _onPurchaseDone = onDone;
            _storeController.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("In-app purchasing failed to initialize: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            FinishPurchase(true);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
            FinishPurchase(false);
        }

        private void FinishPurchase(bool paid)
        {
            var onDone = _onPurchaseDone;
            _onPurchaseDone = null;
            onDone?.Invoke(paid);
        }
    }
}
