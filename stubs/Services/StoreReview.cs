// Stands in for the app store's in-app review prompt. Here a request is printed.
using System;

namespace Services
{
    public static class StoreReview
    {
        public static void Request()
        {
            Console.WriteLine("[Services] Store review: the player was asked for a review");
        }
    }
}
