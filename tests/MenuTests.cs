/*
 * Drives the main menu through the command runner that the tests share. A test may first set
 * PlayerPrefs and relaunch so the game reads those values at start. It then taps buttons by name
 * and waits so timed work can run. It checks the printed lines, the screen listing from Show,
 * components found by object name, and PlayerPrefs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void BonusCountdownShowsFreeOrMinutesAndPaddedSeconds()
    {
        var text = new GameObject("timeBonusText").AddComponent<Text>();
        GameSingleton.timeToBonus = 65;
        GameSingleton.UpdateTimeBonusStatus(text);
        Assert.Equal("1:05", text.text);
        GameSingleton.timeToBonus = 70;
        GameSingleton.UpdateTimeBonusStatus(text);
        Assert.Equal("1:10", text.text);
        GameSingleton.canGetBonus = true;
        GameSingleton.UpdateTimeBonusStatus(text);
        Assert.Equal("FREE", text.text);
    }

    [Fact]
    public void LaunchAppliesSoundSettingsShowsCrossPromoAndInitialisesStoreOnce()
    {
        PlayerPrefs.SetInt("soundOn", 2);
        PlayerPrefs.SetInt("timeToBonus", 10);
        // Relaunch saves PlayerPrefs to the file first, so the values set above are what the new
        // launch reads.
        Relaunch();
        string printed = Do("wait 2");
        Assert.Contains("chartboost: interstitial shown at Startup", printed);
        Assert.True(Find<AudioSource>("SoundHandler").mute);
        Assert.False(Find<AudioSource>("Music").mute);
        Assert.Equal("soundOff", Find<Image>("soundBut").sprite.name);
        // The stored 10 falls by about the two seconds waited; 7 is allowed as well as 8 for one
        // extra tick.
        Assert.InRange(PlayerPrefs.GetInt("timeToBonus"), 7, 8);
        printed += PlayAndMiss() + Do("tap menuButton", "wait 1");
        // The log is gathered across menu, round and back to menu, and the store must report
        // initialisation exactly once.
        Assert.Single(Regex.Matches(printed, "store: initialised"));
    }

    [Fact]
    public void PlayOpensTheRound()
    {
        Do("tap playButton");
        // The first line of Show names the loaded scene.
        Assert.Equal("scene 1", Show()[0]);
    }

    [Fact]
    public void TutorialButtonOpensTheTutorial()
    {
        Do("tap tutorialButton");
        Assert.Equal("scene 2", Show()[0]);
    }

    [Fact]
    public void SettingsButtonFlipsPlayButtonAndSettingsPanel()
    {
        // Each tap is followed by half a second before Show, and the panel swap is checked in both
        // directions.
        Do("tap settingsButton", "wait 0.5");
        var screen = Show();
        Assert.Contains("[soundBut]", screen);
        Assert.DoesNotContain("[playButton]", screen);
        Do("tap settingsButton", "wait 0.5");
        screen = Show();
        Assert.DoesNotContain("[soundBut]", screen);
        Assert.Contains("[playButton]", screen);
    }

    [Fact]
    public void SoundSwitchMutesSoundsAndIsKept()
    {
        Do("wait 0.1", "tap settingsButton", "wait 0.5", "tap soundBut");
        Assert.Equal("soundOff", Find<Image>("soundBut").sprite.name);
        // Once sounds are muted, tapping settings must print no sound line.
        Assert.DoesNotContain("sound:", Do("tap settingsButton"));
        Relaunch();
        // Adds one more SoundHandler through its non-public constructor, and the checks below must
        // still hold with it present.
        System.Activator.CreateInstance(typeof(SoundHandler), true); // as Unity does when it loads a serialized copy
        Assert.Contains("sound: shop", Do("wait 0.1", "tap settingsButton", "wait 0.5", "tap soundBut", "tap settingsButton"));
        // Turning sound back on stores 1 under soundOn.
        Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
    }

    [Fact]
    public void MusicSwitchMutesMusicAndIsKept()
    {
        Do("wait 0.1", "tap settingsButton", "wait 0.5", "tap musicBut");
        Assert.Equal("musicOff", Find<Image>("musicIcon").sprite.name);
        Assert.True(Find<AudioSource>("Music").mute);
        Relaunch();
        Do("wait 0.1");
        // The muted state must survive the relaunch; the second tap unmutes the music.
        Assert.True(Find<AudioSource>("Music").mute);
        Do("tap settingsButton", "wait 0.5", "tap musicBut");
        Assert.False(Find<AudioSource>("Music").mute);
    }

    [Fact]
    public void ShopOpensWithTheGemCountAndCloses()
    {
        PlayerPrefs.SetInt("triangles", 42);
        Relaunch();
        Do("tap shopButton", "wait 0.5");
        var screen = Show();
        Assert.Contains("trianglesViewShopText: 42", screen);
        Assert.Contains("[red]", screen);
        Assert.DoesNotContain("[playButton]", screen);
        Do("tap backButton", "wait 0.5");
        screen = Show();
        Assert.DoesNotContain("[red]", screen);
        Assert.Contains("[playButton]", screen);
    }

    [Fact]
    public void ShopBuysWithGemsSelectsOwnedAndRefusesWhenShort()
    {
        PlayerPrefs.SetInt("triangles", 50);
        Relaunch();
        Do("tap shopButton", "wait 0.5");
        Assert.Contains("sound: gem", Do("tap red"));
        // Buying red takes 20 of the 50 gems, leaving 30, and makes red the current colour.
        Assert.Equal(30, PlayerPrefs.GetInt("triangles"));
        Assert.Equal("red", PlayerPrefs.GetString("current_color"));
        Assert.Contains("trianglesViewShopText: 30", Show());
        Assert.True(GameObject.Find("red").transform.FindChild("highlight").gameObject.activeInHierarchy);
        // Tapping item 5 with 30 gems plays the wall sound, leaves its key at 0 and keeps the gems
        // at 30.
        Assert.Contains("sound: wall", Do("tap 5"));
        Assert.Equal(0, PlayerPrefs.GetInt("5"));
        Assert.Equal(30, PlayerPrefs.GetInt("triangles"));
        Assert.Contains("sound: plat", Do("tap white"));
        Assert.Equal("white", PlayerPrefs.GetString("current_color"));
        Assert.False(GameObject.Find("red").transform.FindChild("highlight").gameObject.activeInHierarchy);
        // Choosing the owned white plays the plat sound and moves the highlight off red. Red, now
        // owned, shows an empty price.
        Assert.Equal("", GameObject.Find("red").transform.FindChild("price").GetComponent<Text>().text);
    }

    [Fact]
    public void FreeBonusIsReadyAtFirstLaunchGivesGemsAndCountsDownAcrossLaunches()
    {
        Do("wait 1", "tap bonusButton");
        int gems = PlayerPrefs.GetInt("triangles");
        Assert.InRange(gems, 20, 64);
        Assert.Contains("trianglesViewText: " + gems, Show());
        Assert.False(Find<Button>("bonusButton").interactable);
        Do("wait 2");
        int left = PlayerPrefs.GetInt("timeToBonus");
        // After two seconds the countdown is stored as 296 to 299. Across a relaunch it goes on
        // from the saved value, exactly 2 lower after 2 more seconds, and the bonus button stays
        // off screen.
        Assert.InRange(left, 296, 299);
        Relaunch();
        Do("wait 2");
        Assert.Equal(left - 2, PlayerPrefs.GetInt("timeToBonus"));
        Assert.DoesNotContain("[bonusButton]", Show());
    }

    [Fact]
    public void RateOpensTheStorePageFromMenuAndEndPanel()
    {
        Assert.Contains("open URL: market://details?id=com.shapes.launch", Do("tap rateButton"));
        PlayAndMiss();
        // The menu's rate button and the end panel's rate button each open a different store page.
        Assert.Contains("open URL: market://details?id=com.velrefen.slings", Do("tap rateButton"));
    }

    [Fact]
    public void RotateSpinsItsObject()
    {
        Do("wait 1");
        // In the stub only a script writing eulerAngles directly can change y, because setting
        // rotation keeps z alone. After one second, which is 50 steps of 0.02, y must be about
        // 100.
        Assert.InRange(GameObject.Find("logo").transform.eulerAngles.y, 99, 101);
    }
}
