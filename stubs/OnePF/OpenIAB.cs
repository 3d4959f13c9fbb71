// Stand-in for OnePF.OpenIAB, the in-app billing plugin. There is no store: every purchase answers unpaid
// (OpenIABEventManager.purchaseFailedEvent) unless a test has called TestSucceedNextPurchase since.
namespace OnePF
{
    public static class OpenIAB
    {
        public const int BILLING_UNAVAILABLE = 3;

        static bool succeedNext = false;

        public static void purchaseProduct(string sku)
        {
            if (succeedNext)
            {
                succeedNext = false;
                OpenIABEventManager.RaisePurchaseSucceeded(new Purchase(sku));
            }
            else
            {
                OpenIABEventManager.RaisePurchaseFailed(BILLING_UNAVAILABLE, "No billing service: " + sku + " not paid");
            }
        }

        // For tests only: the next purchase (one) succeeds.
        public static void TestSucceedNextPurchase()
        {
            succeedNext = true;
        }
    }
}
