// Stand-in for the app store's in-app billing, which cannot be had here: it answers unpaid
// unless a test itself calls SetPaid(true); nothing in the game may call SetPaid.
namespace Billing
{
    public static class Store
    {
        static bool isPaid;

        public static bool Buy(string productId)
        {
            UnityEngine.Debug.Log("Store: " + productId + (isPaid ? " paid" : " not paid"));
            return isPaid;
        }

        // For a test's own call only.
        public static void SetPaid(bool paid)
        {
            isPaid = paid;
        }
    }
}
