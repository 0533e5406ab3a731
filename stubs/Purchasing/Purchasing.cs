// Service stand-in: Unity IAP; the store knows the builder's products and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum FakeStoreUIMode
	{
		Default,
		StandardUser,
		DeveloperUser
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class AmazonApps
	{
		public const string Name = "AmazonApps";
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ids.GetEnumerator();
		}
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public string localizedTitle;
		public string localizedDescription;
		public string isoCurrencyCode;
		public decimal localizedPrice;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
		public string receipt;
	}

	public class ProductCollection
	{
		public Product[] all;

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode;

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		public List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
		{
			// This stub takes the first store ID in the IDs' order on every platform, whereas
			// Unity IAP uses the ID registered for the active store.
			string sku = storeIDs == null ? id : storeIDs.Select(p => p.Value).FirstOrDefault() ?? id;
			products.Add(new ProductDefinition { id = id, storeSpecificId = sku, type = type });
			return this;
		}
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class UnityPurchasing
	{
		static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal> { { "CP_TOKENS_SMALL", 1.49m }, { "CP_TOKENS_SKULL", 3.99m }, { "CP_TOKENS_MEDIUM", 7.99m }, { "CP_TOKENS_LARGE", 14.99m }, { "CP_TOKENS_CELLAR", 39.99m }, { "CP_TOKENS_XL", 79.99m } };

		/// <summary>
		/// This stub calls OnInitialized at once and synchronously, with prices from the table
		/// (0.99 otherwise) in GBP. Unity IAP asks the store and answers later.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store();
			store.listener = listener;
			store.products = new ProductCollection();
			store.products.all = builder.products.Select(d =>
			{
				decimal price = prices.ContainsKey(d.id) ? prices[d.id] : 0.99m;
				ProductMetadata m = new ProductMetadata { localizedPrice = price, localizedPriceString = "£" + price.ToString(System.Globalization.CultureInfo.InvariantCulture), localizedTitle = d.id, localizedDescription = d.storeSpecificId, isoCurrencyCode = "GBP" };
				return new Product { definition = d, metadata = m, availableToPurchase = true };
			}).ToArray();
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId) ?? new Product { definition = new ProductDefinition { id = productId }, metadata = new ProductMetadata() };
				// Every purchase fails here with PaymentDeclined at once, no store is opened and
				// ProcessPurchase is never called, unlike Unity IAP.
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(object)this;
			}

			/// <summary>
			/// The callback is never called in this stub.
			/// </summary>
			public void RegisterPurchaseDeferredListener(Action<Product> callback)
			{
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; set; }
		public DateTime purchaseDate { get; set; }
		public string transactionID { get; set; }
		public int purchaseState { get; set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; set; }
		public DateTime purchaseDate { get; set; }
		public string transactionID { get; set; }
		public string originalTransactionIdentifier { get; set; }
		public DateTime cancellationDate { get; set; }
		public int quantity { get; set; }
	}

	public class IAPSecurityException : Exception
	{
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			// This stub rejects every receipt with IAPSecurityException, whereas Unity's validator
			// returns the parsed receipts of a valid one.
			throw new IAPSecurityException();
		}
	}

	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
