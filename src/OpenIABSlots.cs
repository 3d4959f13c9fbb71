using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of the billing: starts a purchase and credits the pack when the store reports
/// it paid.
/// </summary>
public class OpenIABSlots : MonoBehaviour
{
    /// <summary>
    /// Store-formatted prices by sku; a pack missing here shows its own price.
    /// </summary>
    public static Dictionary<string, string> formatted_prices = new Dictionary<string, string>();

    public static void purchaseProduct(string sku)
    {
        Transition.Set(true);
        OnePF.OpenIAB.purchaseProduct(sku);
    }

    void OnEnable()
    {
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
    }

    void OnDisable()
    {
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
    }

    void OnPurchaseSucceeded(OnePF.Purchase purchase)
    {
        Transition.Set(false);
        World.player.buy(purchase.Sku);
    }

    void OnPurchaseFailed(int code, string error)
    {
        Transition.Set(false);
        Debug.LogWarning("Purchase failed: " + code + " " + error);
    }
}
