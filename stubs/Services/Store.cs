// Stands in for the app store's in-app purchases: buying a product and restoring the products
// bought before. Here a purchase answers unpaid unless a test sets AnswerPaid, and restore finds
// nothing.
using System;

namespace Services
{
    public static class Store
    {
        /// <summary>
        /// Whether a purchase is paid. The game never sets this; only a test may, to check what
        /// a paid purchase grants.
        /// </summary>
        public static bool AnswerPaid = false;

        /// <summary>Buys productId and reports through onResult whether it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            Console.WriteLine("[Services] Store: purchase of " + productId + " answered " + (AnswerPaid ? "paid" : "unpaid"));
            onResult(AnswerPaid);
        }

        /// <summary>Reports through onResult the ids of the products bought before: none.</summary>
        public static void Restore(Action<string[]> onResult)
        {
            Console.WriteLine("[Services] Store: restore found 0 purchase(s)");
            onResult(new string[0]);
        }
    }
}
