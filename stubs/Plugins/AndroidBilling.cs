// Stand-in for the Android Native plug-in's Google Play billing. No store here: setup succeeds,
// the product details list the added products, and a purchase is not paid, so it reports a failed
// result. Only a test's own call (paying) makes the store charge: the SKU is then owned until it is
// consumed, and consuming a SKU not owned fails.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SA.Common.Pattern;

[assembly: InternalsVisibleTo("Tests")]

public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
    const int OK = 0, NOT_PAID = 1, ITEM_NOT_OWNED = 8;

    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
    public static event Action<BillingResult> ActionProductPurchased = delegate { };
    public static event Action<BillingResult> ActionProductConsumed = delegate { };

    public static AndroidInAppPurchaseManager Client => Instance;

    readonly List<string> products = new List<string>();
    internal bool paying;

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    public void AddProduct(string SKU)
    {
        if (!products.Contains(SKU)) products.Add(SKU);
    }

    public void Connect() => ActionBillingSetupFinished(new BillingResult(OK, "Billing setup finished"));

    public void RetrieveProducDetails()
    {
        Inventory.Products.Clear();
        products.ForEach(sku => Inventory.Products.Add(new GoogleProductTemplate { Title = sku }));
        ActionRetrieveProducsFinished(new BillingResult(OK, "Products retrieved"));
    }

    public void Purchase(string SKU)
    {
        if (!paying)
        {
            ActionProductPurchased(new BillingResult(NOT_PAID, "Payment not made"));
        }
        else
        {
            Inventory.owned.Add(SKU);
            ActionProductPurchased(new BillingResult(OK, "Purchased", new GooglePurchaseTemplate { SKU = SKU }));
        }
    }

    public void Consume(string SKU)
    {
        if (Inventory.owned.Remove(SKU))
        {
            ActionProductConsumed(new BillingResult(OK, "Consumed", new GooglePurchaseTemplate { SKU = SKU }));
        }
        else
        {
            ActionProductConsumed(new BillingResult(ITEM_NOT_OWNED, "Item not owned"));
        }
    }
}

public class AndroidInventory
{
    internal HashSet<string> owned = new HashSet<string>();

    public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();

    public bool IsProductPurchased(string SKU) => owned.Contains(SKU);
}

public class BillingResult
{
    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public int Response { get; }
    public string Message { get; }
    public GooglePurchaseTemplate Purchase { get; }
    public bool IsSuccess => Response == 0;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string Title;
}
