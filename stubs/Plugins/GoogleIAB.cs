// Stand-in for the Google billing plugin, not the plugin: a plain store with only what
// BillingHandler calls. It takes no money: a purchase fails as unpaid unless a test's own call pays
// it. Every answer comes on a later frame, as the store's do.
using System;
using System.Collections.Generic;
using System.Linq;

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
    public string productId;
    public string price;
}

public static class GoogleIAB
{
    // The store's products and their prices, given by the host's part as a store console holds them.
    public static readonly Dictionary<string, string> products = new Dictionary<string, string>();

    public static void init(string publicKey)
    {
        PluginCallbacks.Later(() => GoogleIABManager.AnswerInit(publicKey));
    }

    public static void queryInventory(string[] skus)
    {
        PluginCallbacks.Later(() => GoogleIABManager.AnswerQuery(skus));
    }

    public static void purchaseProduct(string sku)
    {
        PluginCallbacks.Later(() => GoogleIABManager.AnswerPurchase(sku));
    }

    public static void consumeProduct(string sku)
    {
        PluginCallbacks.Later(() => GoogleIABManager.AnswerConsume(sku));
    }
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

    // Set by a test's own call only.
    internal static bool payNextPurchase;
    static readonly List<string> owned = new List<string>();

    internal static void AnswerInit(string publicKey)
    {
        if (string.IsNullOrEmpty(publicKey))
        {
            billingNotSupportedEvent?.Invoke("no public key to check purchases with");
        }
        else
        {
            billingSupportedEvent?.Invoke();
        }
    }

    internal static void AnswerQuery(string[] skus)
    {
        List<GoogleSkuInfo> listed = skus.Where(GoogleIAB.products.ContainsKey).Select(s => new GoogleSkuInfo { productId = s, price = GoogleIAB.products[s] }).ToList();
        queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), listed);
    }

    internal static void AnswerPurchase(string sku)
    {
        if (!payNextPurchase)
        {
            purchaseFailedEvent?.Invoke("unpaid", 1);
            return;
        }
        payNextPurchase = false;
        owned.Add(sku);
        purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
    }

    // Only a product bought and not yet consumed.
    internal static void AnswerConsume(string sku)
    {
        if (owned.Remove(sku))
        {
            consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
        }
    }
}
