// Stand-in for Unity IAP (UnityEngine.Purchasing, billing): products from the builder; every purchase answers unpaid unless a test allows it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Unity's ProductType also has NonConsumable and Subscription; this stub has Consumable only.
	/// </summary>
	public enum ProductType
	{
		Consumable
	}

	/// <summary>
	/// Unity's PurchaseProcessingResult also has Pending, for purchases confirmed later; this stub
	/// has Complete only.
	/// </summary>
	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		ExistingPurchasePending,
		PaymentDeclined
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		/// <summary>Stand-in switch, for tests only: purchases are paid. Otherwise the store declines every payment.</summary>
		public static bool TestPurchasesSucceed;

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return _instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		/// <summary>
		/// This stub ignores the module argument and lacks Unity's overload that takes further
		/// modules.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; }
		public ProductType type { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(IEnumerable<Product> products)
		{
			all = products.ToArray();
		}

		public Product[] all { get; }

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class UnityPurchasing
	{
		/// <summary>OnInitialized with the builder's products on a later frame (OnInitializeFailed when there are none).</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Engine.Post(() =>
			{
				if (builder.Products.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				StoreController controller = new StoreController(listener, builder.Products);
				listener.OnInitialized(controller, controller);
			});
		}

		private sealed class StoreController : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener _listener;
			private bool _purchasing;

			public StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
			{
				_listener = listener;
				products = new ProductCollection(definitions.Select(d => new Product(d)));
			}

			public ProductCollection products { get; }

			/// <summary>Answers on a later frame: PaymentDeclined, or ProcessPurchase when a test lets purchases succeed.</summary>
			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null)
				{
					Debug.Log("Unable to purchase unknown product with id: " + productId);
					return;
				}
				if (_purchasing)
				{
					Engine.Post(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
					return;
				}
				_purchasing = true;
				Engine.Post(() =>
				{
					_purchasing = false;
					if (!StandardPurchasingModule.TestPurchasesSucceed)
					{
						_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					product.transactionID = Guid.NewGuid().ToString();
					// This stub ignores the result of ProcessPurchase, whereas Unity keeps a
					// purchase answered Pending open until it is confirmed.
					_listener.ProcessPurchase(new PurchaseEventArgs(product));
				});
			}
		}
	}
}
