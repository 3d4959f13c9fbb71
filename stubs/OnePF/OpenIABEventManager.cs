// Stand-in for OpenIABEventManager of the OpenIAB plugin: the billing events, raised by OnePF.OpenIAB.
using System;
using UnityEngine;

public class OpenIABEventManager : MonoBehaviour
{
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;

    internal static void RaisePurchaseSucceeded(OnePF.Purchase purchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }

    internal static void RaisePurchaseFailed(int errorCode, string error)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, error);
    }
}
