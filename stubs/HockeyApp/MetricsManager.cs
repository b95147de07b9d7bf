// Stand-in for HockeyApp (not served here): the metrics service. It logs the event to the console and sends nothing.
using System;

namespace HockeyApp
{
    public static class MetricsManager
    {
        public static void TrackEvent(string eventName)
        {
            Console.WriteLine("HockeyApp (stand-in) event: " + eventName);
        }
    }
}
