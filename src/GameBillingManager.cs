/*
 * Sells three one-time Google Play products (remove ads, open the shop, both) and reports their
 * state to SellManager. init registers the product IDs and billing handlers once, then connects. A
 * successful connection leads to a product details request, and that success restores owned items
 * and marks the manager ready. purchase marks the sale as closed before asking billing to buy, and
 * the purchase result handler turns the bought SKU into a SellManager success or a shared failure.
 */
using UnityEngine;


public class GameBillingManager : MonoBehaviour {
    public const string REMOVE_ADS = "2usd_removeads"; 
    public const string OPEN_SHOP = "3usd_openshop";
    public const string OPEN_SHOP_AND_ADS = "4usd_unlockall";
	
	void Awake() {
		init();
	}

    /// <summary>
    /// Static and guarded by ListnersAdded, so only the first call across all instances adds
    /// products and handlers; later Awake calls return at once.
    /// </summary>
    public static void init() {
        if(ListnersAdded) {
            return;
        }

        AndroidInAppPurchaseManager.Client.AddProduct(REMOVE_ADS); 
        AndroidInAppPurchaseManager.Client.AddProduct(OPEN_SHOP);
        AndroidInAppPurchaseManager.Client.AddProduct(OPEN_SHOP_AND_ADS);

        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		// Connect comes last so the setup handler is already attached when the result arrives.
		AndroidInAppPurchaseManager.Client.Connect ();
        ListnersAdded = true;
    }


    /// <summary>
    /// Maps 1, 2 and 3 to the three SKUs; any other value does nothing. Each case first sets
    /// Buy.removeADS to BuyStyle.close, and off Android only that state change happens.
    /// </summary>
    public void purchase(int buy) {
		switch (buy) {
		case 1:
			SellManager.Instance.SetSell (Buy.removeADS,BuyStyle.close);

			if (Application.platform == RuntimePlatform.Android) {
				AndroidInAppPurchaseManager.Client.Purchase (REMOVE_ADS);
			} else {
				
			}
			
			break;
		case 2:
			SellManager.Instance.SetSell (Buy.removeADS,BuyStyle.close);

			if (Application.platform == RuntimePlatform.Android) {
				AndroidInAppPurchaseManager.Client.Purchase (OPEN_SHOP);
			} else {
				
			}
			
			break;
		case 3:
			SellManager.Instance.SetSell (Buy.removeADS,BuyStyle.close);

			if (Application.platform == RuntimePlatform.Android) {
				AndroidInAppPurchaseManager.Client.Purchase (OPEN_SHOP_AND_ADS);
			} else {
				
			}
			
			break;
		}
    }

    public void consume(string SKU) {
        AndroidInAppPurchaseManager.Client.Consume(SKU); 
    }

    /// <summary>
    /// True only after both the billing connection and the product details request have succeeded.
    /// </summary>
    public static bool isInited {
        get {
            return _isInited;
        }
    }





    private static bool _isInited = false;







    private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		switch (purchase.SKU) {
		case GameBillingManager.REMOVE_ADS:
				SellManager.Instance.SetSell (Buy.removeADS,BuyStyle.success);
				break;
		case GameBillingManager.OPEN_SHOP:
				SellManager.Instance.SetSell (Buy.openCharacter,BuyStyle.success);
				break;
		case GameBillingManager.OPEN_SHOP_AND_ADS:
				SellManager.Instance.SetSell (Buy.dople,BuyStyle.success);
				break;
		}
    }

    private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
    }








    /// <summary>
    /// Any failure reports Buy.removeADS as failed, whichever SKU was being bought, and shows a
    /// native alert with the response code and message.
    /// </summary>
    private static void OnProductPurchased(BillingResult result) {


        if (result.IsSuccess) {
            OnProcessingPurchasedProduct(result.Purchase);
        } else {
            SellManager.Instance.SetSell (Buy.removeADS,BuyStyle.fail);
            AndroidMessage.Create("Product Purchase Failed", result.Response.ToString() + " " + result.Message);

        }

		Debug.Log ("Purchased Responce: " + result.Response.ToString () + " " + result.Message);
	}


    private static void OnProductConsumed(BillingResult result) {


        if(result.IsSuccess) {
            OnProcessingConsumeProduct(result.Purchase);
        } else {
            AndroidMessage.Create ("Product Cousume Failed", result.Response.ToString() + " " + result.Message);
			SellManager.Instance.SetSell (Buy.removeADS,BuyStyle.fail);
        }

		Debug.Log ("Cousume Responce: " + result.Response.ToString () + " " + result.Message);
	}


    private static void OnBillingConnected(BillingResult result) {
        // Unsubscribes itself first so this handler runs once per init.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if(result.IsSuccess) {

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }

		Debug.Log ("Connection Responce: " + result.Response.ToString () + " " + result.Message);
	}

    private static void OnRetrieveProductsFinised(BillingResult result) {

        // Same one-shot unsubscribe; on failure _isInited stays false and no retry is started
        // here.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.IsSuccess) {

            UpdateStoreData();
            _isInited = true;
        } else {

        }
    }



    /// <summary>
    /// Logs each loaded product, then replays success for owned OPEN_SHOP and OPEN_SHOP_AND_ADS
    /// purchases so SellManager reflects purchases made earlier.
    /// </summary>
    private static void UpdateStoreData() {

        foreach(GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products) {
            Debug.Log("Loaded product: " + p.Title);
        }


        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased (GameBillingManager.REMOVE_ADS)) {
		}


		if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased (GameBillingManager.OPEN_SHOP)) {
			SellManager.Instance.SetSell (Buy.openCharacter,BuyStyle.success);
		}

		if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased (GameBillingManager.OPEN_SHOP_AND_ADS)) {
			SellManager.Instance.SetSell (Buy.dople,BuyStyle.success);
		}
    }


	private static bool ListnersAdded = false;
}
