// Plain stand-in for the analytics service: events are printed.
using System;

namespace AnalytiAll
{
    public static class EventManager
    {
        public static void InappPurchaseCompleted(string itemId) => Console.WriteLine("Analytics: in-app purchase completed " + itemId);
    }
}
