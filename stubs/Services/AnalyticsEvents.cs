// Stands in for the analytics service that receives the game's events. Here each event is
// printed.
using System;

namespace Services
{
    public static class AnalyticsEvents
    {
        public static void Log(string eventName, string parameter, int value)
        {
            Console.WriteLine("[Services] Analytics: " + eventName + " " + parameter + "=" + value);
        }
    }
}
