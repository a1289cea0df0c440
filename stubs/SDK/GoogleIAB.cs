// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo; global namespace). It answers unpaid: billing is supported, the store lists the
// products of its console's list, GooglePlayProducts.json beside this file (built into the stubs),
// and a purchase stays pending: nothing is ever paid or completed on its own.
// Only a test (through the internal hooks below, which the game code cannot reach) completes or
// cancels a pending purchase. Results arrive as the plug-in's do, at the start of the next frame.
// GooglePlayPurchases stands in for Google's record of purchases that a game's server reads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string orderId { get; set; }
    public string productId { get; set; }
    public string originalJson { get; set; }
    public string signature { get; set; } = "";
}

public class GoogleSkuInfo
{
    public string productId { get; set; }
    public string title { get; set; }
    public string description { get; set; }
    public string price { get; set; }
    public long priceAmountMicros { get; set; }
    public string priceCurrencyCode { get; set; }
}

// The stand-in never reports billing as unsupported nor a failed query: those two events stay unraised.
#pragma warning disable CS0067
public class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore CS0067

    internal static void BillingSupported() { Scene.Later(() => billingSupportedEvent?.Invoke()); }
    internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { Scene.Later(() => queryInventorySucceededEvent?.Invoke(purchases, skus)); }
    internal static void PurchaseSucceeded(GooglePurchase p)
    {
        Scene.Later(() =>
        {
            purchaseCompleteAwaitingVerificationEvent?.Invoke(p.originalJson, p.signature);
            purchaseSucceededEvent?.Invoke(p);
        });
    }
    internal static void PurchaseFailed(string error, int code) { Scene.Later(() => purchaseFailedEvent?.Invoke(error, code)); }
    internal static void ConsumeSucceeded(GooglePurchase p) { Scene.Later(() => consumePurchaseSucceededEvent?.Invoke(p)); }
    internal static void ConsumeFailed(string error) { Scene.Later(() => consumePurchaseFailedEvent?.Invoke(error)); }
}

public static class GoogleIAB
{
    private static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();
    private static int s_NextOrder = 1;

    /// <summary>The products the store lists, as its console holds them.</summary>
    internal static readonly List<GoogleSkuInfo> Products = System.Text.Json.JsonSerializer.Deserialize<List<GoogleSkuInfo>>(
        typeof(GoogleIAB).Assembly.GetManifestResourceStream("GooglePlayProducts.json"));
    /// <summary>Test-only: the product of the purchase waiting for the player, or null.</summary>
    internal static string PendingPurchase { get; private set; }

    public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

    /// <summary>Answers with the purchases not yet consumed and the listed products among the skus.</summary>
    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.InventoryQueried(new List<GooglePurchase>(s_Owned), Products.FindAll(p => Array.IndexOf(skus, p.productId) >= 0));
    }

    /// <summary>Opens the purchase and leaves it pending: no one pays here.</summary>
    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB stand-in: purchase of " + sku + " pending; nothing is paid.");
        PendingPurchase = sku;
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase owned = s_Owned.Find(p => p.productId == sku);
        if (owned == null)
        {
            GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
            return;
        }
        s_Owned.Remove(owned);
        GoogleIABManager.ConsumeSucceeded(owned);
    }

    /// <summary>Test-only: the player pays for the pending purchase; the success arrives next frame.</summary>
    internal static GooglePurchase CompletePendingPurchase()
    {
        if (PendingPurchase == null) throw new InvalidOperationException("No purchase is pending.");
        string orderId = "GPA.STANDIN-" + s_NextOrder++;
        string token = Guid.NewGuid().ToString("N");
        var purchase = new GooglePurchase
        {
            orderId = orderId,
            productId = PendingPurchase,
            originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + PendingPurchase + "\",\"purchaseState\":0,\"purchaseToken\":\"" + token + "\"}",
        };
        PendingPurchase = null;
        s_Owned.Add(purchase);
        GooglePlayPurchases.Record(token, purchase);
        GoogleIABManager.PurchaseSucceeded(purchase);
        return purchase;
    }

    /// <summary>Test-only: the player backs out of the pending purchase (Google's "user canceled").</summary>
    internal static void CancelPendingPurchase()
    {
        PendingPurchase = null;
        GoogleIABManager.PurchaseFailed("User canceled.", 1);
    }
}

/// <summary>
/// Stand-in for Google Play's record of purchases as a game's server reads it (the Play Developer
/// API's purchases.products.get: product and purchase token in, the order out): only the purchases
/// a test completed are on record. It lives in the process where the tests complete purchases; a
/// server in a process of its own finds none on record.
/// </summary>
public static class GooglePlayPurchases
{
    private static readonly Dictionary<string, GooglePurchase> s_ByToken = new Dictionary<string, GooglePurchase>();

    internal static void Record(string purchaseToken, GooglePurchase purchase)
    {
        lock (s_ByToken) s_ByToken[purchaseToken] = purchase;
    }

    /// <summary>The order id of the completed purchase of this product with this token, or null.</summary>
    public static string OrderOf(string productId, string purchaseToken)
    {
        lock (s_ByToken)
            return purchaseToken != null && s_ByToken.TryGetValue(purchaseToken, out GooglePurchase p) && p.productId == productId ? p.orderId : null;
    }
}
