// Stand-in for the Heyzap ads SDK (HeyzapAds, HZInterstitialAd, HZIncentivizedAd): no ad network can be
// reached here. After start, fetch makes an ad of that tag available; show of an available ad calls the
// display listener and uses the ad up; show of none does nothing. Each step prints one line.
using System;
using System.Collections.Generic;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;
    internal static bool started;

    public static void start(string publisherId, int flags)
    {
        started = true;
        Console.WriteLine("ads: started");
    }

    public static void showMediationTestSuite() => Console.WriteLine("ads: mediation test suite opened");

    internal static void Fetch(HashSet<string> fetched, string kind, string tag)
    {
        if (started && fetched.Add(tag)) Console.WriteLine($"ads: {kind} fetched ({tag})");
    }

    internal static bool Show(HashSet<string> fetched, string kind, string tag)
    {
        if (!fetched.Remove(tag)) return false;
        Console.WriteLine($"ads: {kind} shown ({tag})");
        return true;
    }
}

public class HZInterstitialAd
{
    public delegate void AdDisplayListener(string adState, string adTag);
    static AdDisplayListener listener;
    static HashSet<string> fetched = new HashSet<string>();
    public static void setDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
    public static bool isAvailable(string tag) => fetched.Contains(tag);
    public static void fetch(string tag) => HeyzapAds.Fetch(fetched, "interstitial", tag);

    public static void show(string tag)
    {
        if (HeyzapAds.Show(fetched, "interstitial", tag)) listener?.Invoke("show", tag);
    }
}

public class HZIncentivizedAd
{
    public delegate void AdDisplayListener(string adState, string adTag);
    static AdDisplayListener listener;
    static HashSet<string> fetched = new HashSet<string>();
    public static void setDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
    public static bool isAvailable(string tag) => fetched.Contains(tag);
    public static void fetch(string tag) => HeyzapAds.Fetch(fetched, "rewarded video", tag);

    /// <summary>The player watches the whole video.</summary>
    public static void show(string tag)
    {
        if (!HeyzapAds.Show(fetched, "rewarded video", tag)) return;
        listener?.Invoke("show", tag);
        listener?.Invoke("incentivized_result_complete", tag);
    }
}
