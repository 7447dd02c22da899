/*
 * Sells four consumable coin packs on Google Play and credits them to the coin total kept in
 * PlayerPrefs. Start registers the packs and billing handlers, then wires the four buttons to
 * OnClick_Buy, which shows the loading panel and starts a purchase. A successful purchase is
 * consumed at once, and only a successful consume adds coins and sets the status text, so coins
 * follow consumption rather than the purchase itself. After connecting, packs still owned from
 * before are consumed too, which credits them through the same consume handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBillingManagerExample : MonoBehaviour {
    /// <summary>
    /// Set in the Inspector or by SetBtn; Start adds listeners to whichever buttons these hold when
    /// it runs.
    /// </summary>
    public Button btn_10000,btn_50000,btn_140000,btn_400000;
    public GameObject panel_Shopping,panel_BeforPlay,ObjLoad;
    public Text TextLoad;
    public const string COINS_ITEM    = "small_coins_bag";
    public const string COINS_BOOST   = "coins_bonus";

    /// <summary>
    /// Per instance, unlike the static flag in GameBillingManager, so each instance that runs Start
    /// registers its own handlers.
    /// </summary>
    private bool ListnersAdded = false;

	// Use this for initialization
    private void Start () {
		init();
        btn_10000.onClick.AddListener(() => OnClick_Buy(1));
        btn_50000.onClick.AddListener(() => OnClick_Buy(2));
        btn_140000.onClick.AddListener(() => OnClick_Buy(3));
        btn_400000.onClick.AddListener(() => OnClick_Buy(4));

    }
    /// <summary>
    /// Swaps references only; if called after Start, the new buttons get no click listeners from
    /// this class.
    /// </summary>
    public void SetBtn(Button btn1, Button btn2, Button btn3, Button btn4, GameObject purchaer, Text TextObj)
    {
        btn_10000 = btn1;
        btn_50000 = btn2;
        btn_140000 = btn3;
        btn_400000 = btn4;
        ObjLoad = purchaer;
        TextLoad = TextObj;
       
    }
    /// <summary>
    /// Hides the loading panel and resets the text that the billing handlers overwrite.
    /// </summary>
    public void CloseIAP()
    {
        ObjLoad.SetActive(false);
        TextLoad.text = "Pending...";
    }
    public void OnClick_Buy(int index)
    {
        ObjLoad.SetActive(true);
        switch (index)
        {
            case 1:
                purchase("10000_gold");
                break;
            case 2:
                purchase("50000_gold");
                break;
            case 3:
                purchase("140000_gold");
                break;
            case 4:
                purchase("400000_gold");
                break;
        }
    }
    void OnClick_Back()
    {
        panel_Shopping.SetActive(false);
        panel_BeforPlay.SetActive(true);
    }

    /// <summary>
    /// Adds to the stored "coinsum" total, starting from 0 when the key is absent, and saves at
    /// once; for example 1200 plus a 10000 pack stores 11200.
    /// </summary>
    public static void AddCoin(int index)
    {
        PlayerPrefs.SetInt("coinsum", PlayerPrefs.GetInt("coinsum") + index);
        PlayerPrefs.Save();
    }


	
    /// <summary>
    /// Returns early on repeat calls from the same instance; the purchase and consume handlers are
    /// instance methods, so they write to this instance's TextLoad.
    /// </summary>
    public void init() {
        if(ListnersAdded) {
            return;
        }

        AndroidInAppPurchaseManager.Client.AddProduct("10000_gold"); 
        AndroidInAppPurchaseManager.Client.AddProduct("50000_gold");
        AndroidInAppPurchaseManager.Client.AddProduct("140000_gold");
        AndroidInAppPurchaseManager.Client.AddProduct("400000_gold");

        AndroidInAppPurchaseManager.ActionProductPurchased   += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed    += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;


        // Connect comes after the handlers so the setup result is not missed.
        AndroidInAppPurchaseManager.Client.Connect();

        ListnersAdded = true;
    }

    public static void purchase(string SKU) {
        AndroidInAppPurchaseManager.Client.Purchase(SKU);
    }

    public static void consume(string SKU) {
        AndroidInAppPurchaseManager.Client.Consume(SKU);

    }

    /// <summary>
    /// Set only when both connection and product retrieval succeed; shared by all instances because
    /// the field is static.
    /// </summary>
    public static bool isInited {
        get {
            return _isInited;
        }
    }

    private static bool _isInited = false;


    /// <summary>
    /// Credits nothing itself; it only requests consumption, and unknown SKUs are ignored.
    /// </summary>
    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        switch (purchase.SKU) {
           case "10000_gold":
                     consume("10000_gold");
                    break;
             case "50000_gold":
                     consume("50000_gold");
                    break;
            case "140000_gold":
                     consume("140000_gold");
                    break;
            case "400000_gold":
                     consume("400000_gold");
                    break;
        }
    }

    /// <summary>
    /// Each case writes the same success text and adds the coin count that matches its SKU, such as
    /// 50000 for "50000_gold".
    /// </summary>
    private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
        switch (purchase.SKU) {
            case "10000_gold":
                TextLoad.text = "Purchase Successful";
                AddCoin(10000);
                break;
             case "50000_gold":
                TextLoad.text = "Purchase Successful";
                AddCoin(50000);
                break;
            case "140000_gold":
                TextLoad.text = "Purchase Successful";
                AddCoin(140000);
                break;
            case "400000_gold":
                TextLoad.text = "Purchase Successful";
                AddCoin(400000);
                break;
        }
    }


    private void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else
        {
            // Any purchase failure, whether a user cancel or a billing error, shows this same
            // text.
            TextLoad.text = "Purchase Cancelled";
        }
    }


    private void OnProductConsumed(BillingResult result)
    {
           
        if (result.IsSuccess)
        {
            OnProcessingConsumeProduct(result.Purchase);
        }
        else
        {
            // A failed consume leaves the coins uncredited and shows the same text as a failed
            // purchase.
            TextLoad.text = "Purchase Cancelled";
        }
    }


    private static void OnBillingConnected(BillingResult result) {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if(result.IsSuccess) {

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
    }

    private static void OnRetrieveProductsFinised(BillingResult result) {

        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.IsSuccess) {

            UpdateStoreData();
            _isInited =true;
        } else {

        }
    }



    /// <summary>
    /// A pack still owned here was bought but never consumed; consuming it now routes it through
    /// OnProductConsumed, which adds its coins.
    /// </summary>
    private static void UpdateStoreData() {

        foreach(GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products) {
            Debug.Log("Loaded product: " + p.Title);
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("10000_gold"))
        {
            consume("10000_gold");
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("50000_gold"))
        {
            consume("50000_gold");
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("140000_gold"))
        {
            consume("140000_gold");
        }
        if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("400000_gold"))
        {
            consume("400000_gold");
        }
    }

   
    
}
