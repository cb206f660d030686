using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener {

    /// <summary>
    /// These are static so later instances, such as after a scene reload, reuse the controller and
    /// skip initialization.
    /// </summary>
    private static IStoreController     	m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider   	m_StoreExtensionProvider;   // The store-specific Purchasing subsystems.

#pragma warning disable 0414
    public  string      kProductNameAppleConsumable                 = "jp.syranix.alpaco2_120";
    private static string kProductIDConsumable                      = "consumable";
    private static string kProductNameGooglePlayConsumable          = "com.unity3d.test.services.purchasing.consumable";
#pragma warning restore 0414

    void Awake(){
        if (m_StoreController == null){
            InitializePurchasing();
        }
    }

    public void InitializePurchasing(){
        if (IsInitialized()){
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
		var module = StandardPurchasingModule.Instance();
		// Purchases go to the simulated billing system with the standard-user fake store UI.
		module.useMockBillingSystem = true;
		module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
		var builder = ConfigurationBuilder.Instance(module);

		// Code always buys by the generic ID. The IDs table maps it to each store's own product
		// ID.
		builder.AddProduct(kProductIDConsumable, ProductType.Consumable, new IDs(){
			{ kProductNameAppleConsumable, AppleAppStore.Name },
			{ kProductNameGooglePlayConsumable, GooglePlay.Name } });

        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized(){
        // Both references are set together in OnInitialized. Until then, buying and restoring only
        // log.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable(){
        // Buy the consumable product using its general identifier. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    public void BuyProductID(string productId){
        try{
            if (IsInitialized()) {
                // An unknown ID gives null and an unavailable product is skipped. Both cases only
                // log.
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase){
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
                    m_StoreController.InitiatePurchase(product);
                }
				else{
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
			else{
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
		catch (Exception e) {
            // Any exception is logged and goes no further, so callers never see a failure.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }
    


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases(){
        if (!IsInitialized()){
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring runs only on iOS and macOS players. On other platforms it only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer){
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // result reports whether the restore call ran. Restored purchases themselves arrive
            // through ProcessPurchase.
            apple.RestoreTransactions((bool result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
		else{
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //Purchasing has succeeded initializing. Collect our Purchasing references.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
		// The number of registered products is shown through the error message dialog.
		if(m_StoreController != null){
			List<string> outString =  new List<string>();
			foreach(var product in m_StoreController.products.all){
				outString.Add(product.metadata.localizedPriceString);
			}
			SingletonMonoBehaviour<ErrorMessageManagerSCR>.Instance._ErrorMessage("IAP初期化" + outString.Count); 
		}
    }


    public void OnInitializeFailed(InitializationFailureReason error){
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Every product, recognized or not, is returned as Complete. The store then treats the
    /// transaction as finished and does not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// Only the local status field changes here: +80 paid gems.
			SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_pay += 80;
        }
        else{
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
		return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason){
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	
	}

}
