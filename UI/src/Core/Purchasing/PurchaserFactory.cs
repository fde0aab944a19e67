/*
 * Returns a new Unity IAP based purchaser on each call.
 */
namespace Core.Purchasing
{
    public static class PurchaserFactory
    {
        public static InAppPurchaser GetOne()
        {
            return new UnityPurchaser();
        }
    }
}
