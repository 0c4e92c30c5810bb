/*
 * Checks the game's ad, store, sharing, leaderboard and log-viewer hooks by tapping buttons and
 * matching the lines printed in response, along with the PlayerPrefs counters those taps update.
 * Counters such as adCount and timeToBonus are seeded before Relaunch. SoomlaStore.marketPays
 * decides whether a purchase completes.
 */
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    [Fact]
    public void AdTestSuiteAndMoreApps()
    {
        Assert.Contains("ads: mediation test suite opened", Do("tap adTestButton"));
        Assert.Contains("chartboost: more apps shown at Default", Do("tap moreAppsButton"));
    }

    [Fact]
    public void NoAdsPurchaseNeedsAPaidMarketAndThenStopsInterstitials()
    {
        Do("wait 0.1");
        // While marketPays is false the purchase is refused and purchad stays 0; after it is set,
        // the same tap sets purchad to 1.
        Assert.Contains("market: no_ads for 0.99 not paid", Do("tap noAdsButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("purchad"));
        SoomlaStore.marketPays = true;
        Do("tap noAdsButton");
        Assert.Equal(1, PlayerPrefs.GetInt("purchad"));
        // With ads bought, a round starting at adCount 7 still raises it to 8, but no interstitial
        // is printed.
        PlayerPrefs.SetInt("adCount", 7);
        Assert.DoesNotContain("interstitial shown", PlayAndMiss());
        Assert.Equal(8, PlayerPrefs.GetInt("adCount"));
    }

    [Fact]
    public void EighthRoundShowsAnInterstitialResetsTheCountAndHidesTheVideoOffer()
    {
        PlayerPrefs.SetInt("timeToBonus", 300);
        // Starting at 6, the first round raises the count to 7 with no interstitial and the video
        // still offered. The second round reaches 8, shows the interstitial, resets adCount to 0
        // and drops the video offer.
        PlayerPrefs.SetInt("adCount", 6);
        Relaunch();
        Assert.DoesNotContain("interstitial shown", PlayAndMiss());
        Assert.Contains("[watchVid]", Show());
        Do("tap playAgain", "wait 1");
        Assert.Contains("ads: interstitial shown", Miss());
        Assert.Equal(0, PlayerPrefs.GetInt("adCount"));
        Assert.DoesNotContain("[watchVid]", Show());
    }

    [Fact]
    public void RewardVideoGivesGemsAndStartsTheCooldown()
    {
        PlayerPrefs.SetInt("timeToBonus", 300);
        Relaunch();
        PlayAndMiss();
        Do("tap watchVid");
        int gems = PlayerPrefs.GetInt("triangles");
        // The reward uses the same 20 to 64 range as the end-panel bonus, and watching the video
        // sets the cooldown to 120.
        Assert.InRange(gems, 20, 64);
        var screen = Show();
        Assert.Contains("earnedVidText: You earned " + gems, screen);
        Assert.Contains("triangleViewText: " + gems, screen);
        Assert.DoesNotContain("[watchVid]", screen);
        Assert.Equal(120, GameSingleton.timeToRewVid);
    }

    [Fact]
    public void ShareSendsTheLinkToFacebookAndTheScoreToOtherApps()
    {
        PlayAndMiss();
        Do("tap shareButton", "wait 0.5");
        Assert.Contains("share to facebook.katana: http://slings.example/get", Do("tap facebookButton"));
        // The facebook share sends only the link, while the generic share puts the round's score
        // of 1 into the message.
        Assert.Contains("share to any app: I scored 1 on Slings! Try to beat me! http://slings.example/get", Do("tap otherShareButton"));
    }

    [Fact]
    public void LeaderboardSignsInReportsTheBestAndShowsItThenRoundsReport()
    {
        PlayerPrefs.SetInt("bestScore", 7);
        Relaunch();
        PlayAndMiss();
        // One tap signs in, reports the seeded best of 7 and opens the leaderboard showing it;
        // after that, each finished round reports its own score.
        string printed = Do("tap leaderboardButton");
        Assert.Contains("play games: signed in", printed);
        Assert.Contains("play games: score 7 reported to YOUR_LEADERBOARD_ID", printed);
        Assert.Contains("play games: leaderboard YOUR_LEADERBOARD_ID: local player 7", printed);
        Do("tap playAgain", "wait 1");
        Assert.Contains("play games: score 1 reported to YOUR_LEADERBOARD_ID", Miss());
    }

    [Fact]
    public void LogViewerDrawsTheLatestMessages()
    {
        // Claims the menu bonus, then opens the shop, goes back and opens it again; the gem count
        // is read afterwards because three of the logged lines embed it.
        Do("wait 1", "tap bonusButton", "tap shopButton", "wait 0.5", "tap backButton", "wait 0.5", "tap shopButton");
        int gems = PlayerPrefs.GetInt("triangles");
        var drawn = System.Array.FindAll(Show(), l => l.StartsWith("gui: "));
        // Assert.Equal compares the arrays element by element, so these five lines must appear
        // exactly in this order.
        Assert.Equal(new[] { "gui: pokazuje inter", "gui: zaczynam CB coroutine", "gui: " + gems, "gui: triagnles: " + gems, "gui: triagnles: " + gems }, drawn);
    }
}
