// Stand-in for the Chartboost SDK (ChartboostSDK): no ad network can be reached here. An interstitial
// cached at a location is there until shown. Each step prints one line.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public static class CBLocation
    {
        public const string Default = "Default", Startup = "Startup";
    }

    public static class Chartboost
    {
        static HashSet<string> cached = new HashSet<string>();

        /// <summary>Nothing to set up here.</summary>
        public static void Create() { }

        public static void cacheInterstitial(string location)
        {
            if (cached.Add(location)) Console.WriteLine("chartboost: interstitial cached at " + location);
        }
        public static bool hasInterstitial(string location) => cached.Contains(location);

        public static void showInterstitial(string location)
        {
            if (cached.Remove(location)) Console.WriteLine("chartboost: interstitial shown at " + location);
        }

        public static void showMoreApps(string location) => Console.WriteLine("chartboost: more apps shown at " + location);
    }
}
