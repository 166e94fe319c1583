/*
 * Drives the example Scene through xunit facts, each starting from reset shared statics and its
 * own temporary folder, which Application.persistentDataPath points to. Play builds the Scene on
 * first use, so a fact can write save files before the scripts' Start reads them. Play then feeds
 * events, each followed by one Frame. The facts check HUD texts, score and combo numbers, ad
 * counts, menus and saved files after given sequences of hits, waits, video and save events.
 * Dispose tears the scene down and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the scripts share static state and real-time timers.
public class JobTests : IDisposable
{
    Scene scene;
    /// <summary>
    /// xunit makes a new instance for each fact, so each fact gets a fresh directory.
    /// </summary>
    string data = Directory.CreateTempSubdirectory().FullName;

    public JobTests()
    {
        // These statics outlive an instance, so values left by an earlier fact are reset here
        // before the scene starts.
        GameStatics.paused = false;
        GameStatics.diamonds = 0;
        InterstitialAd.shown = 0;
        Time.timeScale = 1;
        Application.persistentDataPath = data;
    }

    public void Dispose()
    {
        scene.Teardown();
        Directory.Delete(data, true);
    }

    /// <summary>Starts the scene on first use, then takes each event with its frame.</summary>
    void Play(params string[] events)
    {
        // The first call builds the scene, which runs Start and one frame; later calls reuse it.
        scene = scene ?? new Scene();
        foreach (string line in events)
        {
            Assert.True(scene.Event(line));
            // Matches Program, which also runs one frame after each known event.
            scene.Frame();
        }
    }

    string Saved(string file)
    {
        return File.ReadAllText(Path.Combine(data, file));
    }

    [Fact]
    public void AdsAtStart()
    {
        Play();
        Assert.True(scene.ads.bannerView.shown);
        Assert.Equal(AdPosition.Top, scene.ads.bannerView.position);
        Assert.True(scene.ads.rewardBasedVideo.IsLoaded());
        scene.ads.ShowInterstitial();
        Assert.Equal(1, InterstitialAd.shown);
    }

    [Fact]
    public void GreenBallScoresRefillsAndShowsPlusCopyForHalfASecond()
    {
        // The red hit comes first, so hp 100 afterwards shows that the green hit refills health.
        Play("red", "green");
        Assert.Equal(1, GameStatics.diamonds);
        Assert.Equal("Good \n\r x1", scene.player.txtCombo.text);
        Assert.Equal(2, scene.player.score);
        Assert.Equal(100, scene.player.hp);
        Assert.Equal("+1", scene.player.MultiplierMesh.text);
        Assert.Equal(1, scene.PlusCopies());
        Play("wait 0.4");
        Assert.Equal(1, scene.PlusCopies());
        // The copy outlives about 0.4 s more and is gone 0.1 s later. Each Play adds one frame
        // after its wait, so the bounds are approximate.
        Play("wait 0.1");
        Assert.Equal(0, scene.PlusCopies());
    }

    [Fact]
    public void ComboLabelsStopAtEightAndMultiplierStepsAtTenTimesItsSquare()
    {
        string[] labels = { "Good", "Nice", "Splendid", "Suppppeeer", "WOW", "Amazing", "Incredible", "Real God", "Real God" };
        // In this data each hit adds (hit number + 1) times the multiplier shown after it. The
        // multiplier m rises on a hit that starts at a score of at least 10·m². For example, the
        // ninth hit starts at 91 ≥ 90, so m becomes 4 and the score gains 10·4 = 40, reaching 131.
        int[] scores = { 2, 5, 9, 14, 26, 40, 64, 91, 131 };
        int[] multipliers = { 1, 1, 1, 1, 2, 2, 3, 3, 4 };
        for (int i = 0; i < labels.Length; i++)
        {
            Play("green");
            // The count shown stops at x8, so the ninth hit repeats "Real God x8".
            Assert.Equal(labels[i] + " \n\r x" + Math.Min(i + 1, 8), scene.player.txtCombo.text);
            Assert.Equal(scores[i], scene.player.score);
            Assert.Equal(multipliers[i], scene.player.multipler);
            Assert.Equal(i >= 4, !scene.player.GetComponent<SpriteRenderer>().color.Equals(new Color()));
            // From the fifth hit on, both the sprite colour and the camera background differ from
            // the all-default Color.
            Assert.Equal(i >= 4, !Camera.main.backgroundColor.Equals(new Color()));
        }
    }

    [Fact]
    public void RedBallBreaksComboAndHurts()
    {
        Play("green", "green", "red");
        Assert.Equal(0, scene.player.intCombo);
        Assert.Equal("", scene.player.txtCombo.text);
        // One red hit takes hp from 100 to 80.
        Assert.Equal(80, scene.player.hp);
    }

    [Fact]
    public void HudShowsClockLabelsAndSpeed()
    {
        Play("green");
        Assert.Equal("01  59", scene.player.txtTime.text);
        Assert.Equal("1", scene.player.txtDiamonds.text);
        Assert.Equal("1", scene.player.txtMultiplier.text);
        Assert.Equal("2", scene.player.scoreMB.text);
        Assert.InRange(Time.timeScale, 1f, 1.1f);
        // A value above 100 is expected to come back to 100 on the next frame.
        scene.player.hp = 150;
        scene.Frame();
        Assert.Equal(100, scene.player.hp);
    }

    [Fact]
    public void HealthDrainsAfterFourSecondsButNotWhilePaused()
    {
        Play("wait 3");
        Assert.Equal(100, scene.player.hp);
        Play("wait 1.5");
        // No drain during the first three seconds; after 4.5 s hp has fallen by 1 to 10.
        Assert.InRange(scene.player.hp, 90, 99);
        Play("red", "red", "red", "red", "red");
        float hp = scene.player.hp;
        // Once the red hits end the round, hp must stay fixed through a second of frames.
        Play("wait 1");
        Assert.True(GameStatics.paused);
        Assert.Equal(hp, scene.player.hp);
    }

    [Fact]
    public void GameOverPausesShowsInterstitialAndRevivePrompt()
    {
        // Five red hits at 20 each take hp from 100 to 0.
        Play("red", "red", "red", "red", "red");
        scene.Frame();
        Assert.True(GameStatics.paused);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("00  00", scene.player.txtTime.text);
        Assert.Equal(1, InterstitialAd.shown);
        Assert.True(scene.pauseMenu.GetBool("play"));
        Assert.True(scene.messageBox.GetBool("play"));
        // "wait 1.2" outlasts the one real second before the revive, so five more reds end a
        // second round and show a second interstitial.
        Play("video", "wait 1.2", "red", "red", "red", "red", "red");
        Assert.True(GameStatics.paused);
        Assert.Equal(2, InterstitialAd.shown);
    }

    [Fact]
    public void VideoRevivesAfterOneRealSecond()
    {
        Play("red", "red", "red", "red", "red");
        Stopwatch watch = Stopwatch.StartNew();
        Play("video");
        Assert.False(scene.pauseMenu.GetBool("play"));
        Assert.False(scene.messageBox.GetBool("play"));
        // The stub's Show clears its loaded flag, so true here means the script requested a new
        // video.
        Assert.True(scene.ads.rewardBasedVideo.IsLoaded());
        Assert.True(GameStatics.paused);
        // Allows up to about 2 s of 20 ms frames; the revive is expected between 1 and 2 real
        // seconds.
        for (int i = 0; i < 100 && GameStatics.paused; i++)
        {
            scene.Frame();
        }
        Assert.InRange(watch.ElapsedMilliseconds, 1000, 2000);
        Assert.False(GameStatics.paused);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, scene.player.hp);
    }

    [Fact]
    public void SkinButtonsShowTheirSprites()
    {
        Play();
        for (int i = 0; i < 7; i++)
        {
            Assert.Same(scene.skins.Sprites[i], scene.skins.Buttons[i].sprite);
        }
    }

    [Fact]
    public void LockedSkinNeedsItsAchievement()
    {
        Play();
        scene.skinPanel.SetBool("play", true);
        // Choosing a skin while the panel is open is expected to close it and open the main menu.
        Play("skin 1");
        Assert.Equal("skin1", scene.skins.Player.sprite.name);
        Assert.False(scene.skinPanel.GetBool("play"));
        Assert.True(scene.mainMenu.GetBool("play"));
        // Skin 3 stays unselected until ACHIEVEMENT_ID_3 is reported complete.
        Play("skin 3");
        Assert.Equal("skin1", scene.skins.Player.sprite.name);
        Play("unlock ACHIEVEMENT_ID_3", "skin 3");
        Assert.Equal("skin3", scene.skins.Player.sprite.name);
    }

    [Fact]
    public void StartReadsBestScoreAndDiamonds()
    {
        // These files are written before the first Play, so Start reads them.
        File.WriteAllText(Path.Combine(data, "bestScore.brt"), "42");
        File.WriteAllText(Path.Combine(data, "diamonds.brt"), "7");
        Play();
        Assert.Equal("BEST SCORE\r\n42", scene.best.txtScore.text);
        Assert.Equal(7, GameStatics.diamonds);
    }

    [Fact]
    public void SaveScoreKeepsTheHigherBest()
    {
        Play("green", "save");
        // The first save shows no text but writes the score of 2. The second save shows the
        // earlier best and writes the new score of 5.
        Assert.Equal("", scene.best.txtScore.text);
        Assert.Equal("2", Saved("bestScore.brt"));
        Play("green", "save");
        Assert.Equal("Best 2", scene.best.txtScore.text);
        Assert.Equal("5", Saved("bestScore.brt"));
        Assert.Equal("2", Saved("diamonds.brt"));
        // A higher best written outside the game is kept over the current score.
        File.WriteAllText(Path.Combine(data, "bestScore.brt"), "100");
        Play("save");
        Assert.Equal("Best 100", scene.best.txtScore.text);
        Assert.Equal("100", Saved("bestScore.brt"));
    }

    [Fact]
    public void NoReviveAfterOnDestroy()
    {
        Play("red", "red", "red", "red", "red");
        scene.Teardown();
        // Show still raises its events, but after Teardown the pause menu stays open and no new
        // video is requested.
        RewardBasedVideoAd.Instance.Show();
        Assert.True(scene.pauseMenu.GetBool("play"));
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
    }
}
