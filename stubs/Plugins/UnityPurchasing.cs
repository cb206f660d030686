// Stand-in for Unity IAP (billing is not rebuilt). Initialize answers OnInitialized with the builder's
// products on the next frame; every purchase answers unpaid (OnPurchaseFailed), unless a test's own call
// to ApproveNextPurchase makes the next one paid (ProcessPurchase). Apple's restore answers false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ByStore = new Dictionary<string, string>();
		public void Add(string id, string store) { m_ByStore[store] = id; }
		internal string For(string store) { return m_ByStore.TryGetValue(store, out string id) ? id : null; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ByStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public bool useMockBillingSystem;
		public FakeStoreUIMode useFakeStoreUIMode;
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal List<Product> m_Products = new List<Product>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Only a GooglePlay entry in storeIDs becomes the store-specific id, whatever the
			// platform, while Unity IAP takes the entry for the store in use.
			string storeId = storeIDs.For(GooglePlay.Name) ?? id;
			// Every product gets the same fixed price string and stays purchasable, where Unity
			// IAP fills metadata from the store's answer.
			m_Products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type }, metadata = new ProductMetadata { localizedPriceString = "¥120" } });
			return this;
		}
	}

	public class ProductDefinition { public string id; public string storeSpecificId; public ProductType type; }
	public class ProductMetadata { public string localizedPriceString; }
	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal List<Product> m_All;
		public Product[] all { get { return m_All.ToArray(); } }
		public Product WithID(string id) { return m_All.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs { public Product purchasedProduct; }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class UnityPurchasing
	{
		static bool s_PayNext;
		/// <summary>Test surface only: the next purchase is paid.</summary>
		public static void ApproveNextPurchase() { s_PayNext = true; }

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { m_Listener = listener, products = new ProductCollection { m_All = builder.m_Products } };
			Engine.After(0f, () => listener.OnInitialized(store, store));
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener m_Listener;
			public ProductCollection products { get; set; }
			public void InitiatePurchase(Product product)
			{
				bool paid = s_PayNext;
				s_PayNext = false;
				Engine.After(0f, () =>
				{
					// The PurchaseProcessingResult that ProcessPurchase returns is ignored here;
					// Unity IAP keeps a Pending purchase open until it is confirmed.
					if (paid) m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					else m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				});
			}
			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
			public void RestoreTransactions(Action<bool> callback) { callback(false); }
		}
	}
}
