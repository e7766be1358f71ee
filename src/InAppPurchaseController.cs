using UnityEngine;

/// <summary>
/// Buys the remove-ads product through the billing service; only a successful purchase removes the
/// ads.
/// </summary>
public static class InAppPurchaseController {

    public const string SKU_REMOVE_ADS = "remove_ads";

    /// <summary>
    /// Unsubscribes first, so calling it again does not double the handlers.
    /// </summary>
    public static void Init() {
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
    }

    public static void PurchaseSKU() {
        OpenIAB.purchaseProduct(SKU_REMOVE_ADS);
    }

    private static void OnPurchaseSucceeded(string sku) {
        if (sku == SKU_REMOVE_ADS) {
            ApplicationController.GetInstance().IsAdRemoved = true;
        }
    }

    private static void OnPurchaseFailed(string error) {
        Debug.Log("Purchase failed: " + error);
    }
}
