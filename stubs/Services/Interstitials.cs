// Stands in for the ad network's interstitials: a full-screen ad shown between levels. Here
// showing one prints a line.
using System;

namespace Services
{
    public static class Interstitials
    {
        /// <summary>How many interstitials have been shown.</summary>
        public static int ShownCount { get; private set; }

        public static void Show()
        {
            ShownCount++;
            Console.WriteLine("[Services] Interstitial: shown");
        }
    }
}
