/*
 * Drives whole rounds of the game through scripted taps, drags and waits, then checks the screen
 * listing, printed sounds, PlayerPrefs and scene objects. Tests that seed PlayerPrefs call
 * Relaunch before playing. The scoring seen here carries through the later tests: a round with no
 * landed shot scores 1, and each landed shot adds one point and one gem.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void ShotLandsScoresSpawnsCollectsFollowsAndHitsWalls()
    {
        Do("tap playButton", "wait 1");
        // Before any shot, the gem on the starting platform is already flagged missed.
        Assert.True(GameHandler._instance.plats[0].transform.FindChild("triangle").GetComponent<TriangleCollect>().missed);
        ShootAtNext();
        var screen = Show();
        // One landed shot takes the score from 1 to 2, collects one gem and spawns a third
        // platform ahead.
        Assert.Contains("platViewText: 2", screen);
        Assert.Contains("triangleViewText: 1", screen);
        Assert.Equal(3, GameHandler._instance.plats.Count);
        // The camera follows the ball and stays about 3 units above it, with 2.9 to 3.1 accepted.
        Assert.InRange(Camera.main.transform.position.y - GameObject.Find("kulka").transform.position.y, 2.9f, 3.1f);

        while (GameHandler._instance.plats.Last().GetComponentInChildren<PlatformHandle>().platMode != 2) ShootAtNext();
        Assert.True(PlatformHandle.platsCount > 5);
        // The transform is held before shooting because a landing spawns a new platform, and
        // plats.Last() would then point at that one instead.
        var chambers = GameHandler._instance.plats.Last().transform;
        ShootAtNext();
        Assert.Single(chambers.Cast<Transform>());

        // A 100 pixel sideways drag (240 to 340) sends the ball into a side wall within 0.6 s,
        // which plays the wall sound and leaves a hit effect clone in the listing.
        Assert.Contains("sound: wall", Do("touch 240 400", "drag 340 400", "release", "wait 0.6"));
        Assert.Contains(Show(), line => line.StartsWith("wallHit(Clone)"));
    }

    [Fact]
    public void MissEndsRoundWithScoreBestSavedGemsAndLayout()
    {
        // Missing at once ends the round at score 1, which also becomes the best; with the bonus
        // ready (FREE) no video is offered and playAgain sits at anchor 0.2.
        Assert.Contains("sound: end", PlayAndMiss());
        var screen = Show();
        Assert.Contains("platEndViewText: 1", screen);
        Assert.Contains("bestScore: 1", screen);
        Assert.Contains("timeBonusText: FREE", screen);
        Assert.DoesNotContain("[watchVid]", screen);
        Assert.Equal(0.2f, Find<RectTransform>("playAgain").anchorMin.x);

        Do("tap playAgain", "wait 1");
        ShootAtNext();
        ShootAtNext();
        Miss();
        Relaunch();
        // Two landed shots give 1 + 2 = 3 points and two gems, and both values survive a relaunch.
        Assert.Equal(3, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("triangles"));
        PlayAndMiss();
        // A later round scoring 1 leaves the stored best at 3.
        Assert.Contains("bestScore: 3", Show());
    }

    [Fact]
    public void VideoIsOfferedWhileTheBonusCountsDown()
    {
        PlayerPrefs.SetInt("timeToBonus", 300);
        Relaunch();
        PlayAndMiss();
        var screen = Show();
        Assert.Contains("[watchVid]", screen);
        // With timeToBonus seeded at 300, the countdown text starts with 4:5 by the time the end
        // panel shows, and the video offer appears alongside it.
        Assert.Contains(screen, line => line.StartsWith("timeBonusText: 4:5"));
    }

    [Fact]
    public void EndPanelBonusGivesGemsWhenReady()
    {
        PlayAndMiss();
        Do("tap bonusButton", "wait 0.5");
        int gems = PlayerPrefs.GetInt("triangles");
        // Any amount from 20 to 64 is accepted; the same value must appear in the gem counter and
        // the bonus label, and the button must disappear once it is used.
        Assert.InRange(gems, 20, 64);
        var screen = Show();
        Assert.Contains("triangleViewText: " + gems, screen);
        Assert.Contains("bonusValText: +" + gems, screen);
        Assert.DoesNotContain("[bonusButton]", screen);
    }

    [Fact]
    public void PlayAgainAndBackToMenu()
    {
        PlayAndMiss();
        Do("tap playAgain", "wait 1");
        var screen = Show();
        // The first listing line names the active scene, so Play Again must return to scene 1.
        Assert.Equal("scene 1", screen[0]);
        Assert.DoesNotContain("[playAgain]", screen);
        Miss();
        Do("tap menuButton", "wait 1");
        Assert.Contains("[playButton]", Show());
    }

    [Fact]
    public void ChosenColourAndShapeShowOnBallAndTrail()
    {
        PlayerPrefs.SetInt("triangles", 120);
        Relaunch();
        Do("tap shopButton", "wait 0.5", "tap black", "tap star", "tap 5", "tap backButton", "wait 0.5", "tap playButton", "wait 1");
        // Every gem in the round must be worth 5 if it uses the golden sprite and 1 otherwise.
        foreach (var gem in UnityEngine.Object.FindObjectsOfType<TriangleCollect>())
            Assert.Equal(gem.GetComponent<SpriteRenderer>().sprite.name == "goldenTriangle" ? 5 : 1, gem.val);
        var ball = Find<SpriteRenderer>("kulka");
        Assert.Equal("star", ball.sprite.name);
        Assert.Equal(Color.black, ball.color);
        // The wall-hit burst prefab takes the chosen colour and a smoke material as well.
        var burst = ball.GetComponent<KulkaHandle>().wallHit_prefab;
        Assert.Equal(Color.black, burst.GetComponent<ParticleSystem>().startColor);
        Assert.Equal("smoke", burst.GetComponent<ParticleSystemRenderer>().material.name);
        // A short upward drag launches the ball; within 0.1 s a line named after the black colour
        // must appear.
        Do("touch 240 400", "drag 240 300", "release", "wait 0.1");
        Assert.Contains(Show(), line => line.StartsWith("black ("));
    }

    [Fact]
    public void TutorialHintsRetriesAfterAFallAndEndsOnTheSecondPlatform()
    {
        Do("tap tutorialButton", "wait 1", "touch 240 400");
        Assert.StartsWith("Great!", Find<Text>("tutText").text);
        // Dragging sideways and waiting 3 s lets the ball fall, which replaces the hint with the
        // retry message.
        Do("drag 300 400", "release", "wait 3");
        Assert.Equal("Adjust your aim and try again! Touch and hold to start", Find<Text>("tutText").text);
        // Landing once on the second platform finishes the tutorial and offers startBut, which
        // then opens scene 1.
        ShootAtNext();
        var screen = Show();
        Assert.Contains("tutText: Perfect, you finished the tutorial. You’re ready to start a real game now!", screen);
        Assert.Contains("[startBut]", screen);
        Do("tap startBut", "wait 1");
        Assert.Equal("scene 1", Show()[0]);
    }
}
