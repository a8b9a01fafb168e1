// Stands in for the app store's in-app purchases: buying a product and restoring the products
// bought before. Here a purchase answers unpaid, and restore finds nothing, unless a test sets
// AnswerPaid.
using System;
using System.Collections.Generic;

namespace Services
{
    public static class Store
    {
        /// <summary>
        /// Whether a purchase is paid. The game never sets this; only a test may, to check what
        /// a paid purchase grants.
        /// </summary>
        public static bool AnswerPaid = false;

        private static readonly List<string> owned = new List<string>();

        /// <summary>Buys productId and reports through onResult whether it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = AnswerPaid;
            if (paid && !owned.Contains(productId))
                owned.Add(productId);

            Console.WriteLine("[Services] Store: purchase of " + productId + " answered " + (paid ? "paid" : "unpaid"));
            onResult(paid);
        }

        /// <summary>Reports through onResult the ids of the products bought before.</summary>
        public static void Restore(Action<string[]> onResult)
        {
            string[] found = owned.ToArray();
            Console.WriteLine("[Services] Store: restore found " + found.Length + " purchase(s)");
            onResult(found);
        }
    }
}
