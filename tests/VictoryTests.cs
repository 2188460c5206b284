/*
 * Tests the level1 win flow and the ads it offers. One test wins by tapping enemies through
 * commands and follows the animated totals on the reward screen, the Watch credit and the return
 * to the map. Another test wins by damaging every ChaseTank and checks that Skip credits once per
 * win while interstitial loads fail. The last test checks that the AdsManager singleton survives a
 * scene load and raises its events. The money checks compare GameManager.Moneys with
 * SaveData.Moneys each time.
 */
using Ads;
using AdcashSDK.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class VictoryTests
{
    [Fact]
    public void WinningScoresTheLevelAndWatchingCreditsTheReward()
    {
        Play.Start("level1");
        int raised = 0;
        // Counts the raises of OnProgressChanged, and exactly one is expected for the win.
        LevelsContainer.I.OnProgressChanged += (zone, progress) => raised++;
        Play.Do("wait 1.2", "tap Enemy1", "wait 0.6", "tap Enemy1", "wait 0.6", "tap Enemy1", "wait 0.6",
            "tap Enemy2", "wait 0.6", "tap Enemy2", "wait 1.2", "tap Enemy2", "wait 0.6",
            "tap Turret1", "wait 0.6", "tap Turret1", "wait 0.6", "tap Turret1", "wait 0.6", "tap Turret1");
        Assert.True(Play.Find("WinMenu").activeSelf);
        Assert.Equal(1, GameManager.progress);
        Assert.Equal(1, GameManager.SaveData.LastLevel);
        Assert.Equal(1, raised);

        // Reward 120: a third (40) for finishing, 3 of 3 destroyed, no lives left.
        Play.Do("wait 1.9");
        // Percent and score pairs for belts 1 to 3, read at 2*i-2 and 2*i-1. For i = 2 that gives
        // expected[2] "100%" and expected[3] "40".
        string[] expected = { "100%", "40", "100%", "40", "0%", "0" };
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(Play.Find("Belt" + i).activeSelf);
            Assert.Equal(expected[2 * i - 2], Play.Text("Percent" + i));
            Assert.Equal(expected[2 * i - 1], Play.Text("Score" + i));
        }
        Play.Do("wait 0.5");
        // Partway through, the counting Total shows a value strictly between 0 and 80.
        Assert.InRange(int.Parse(Play.Text("Total")), 1, 79);
        Play.Do("wait 3");
        Assert.Equal("80", Play.Text("Total"));
        // In both tests Bonus is twice Total: 80 gives 160 here, and 120 gives 240 below.
        Assert.Equal("160", Play.Text("Bonus"));
        Assert.Equal("300", Play.Text("WinMoney"));

        Play.Do("click Watch");
        // Watch adds the Total of 80 to the shown 300, both in memory and in the save data.
        Assert.Equal(380, GameManager.Moneys);
        Assert.Equal(380, GameManager.SaveData.Moneys);
        Assert.Equal("380", Play.Text("WinMoney"));
        Assert.Equal("90", Play.Text("Total"));
        AdsManager.instance.ShowVideo();
        Play.Do("wait 1");
        // After the video, Total climbs to the 160 bonus while money stays at 380, so the video
        // does not credit a second time.
        Assert.Equal("160", Play.Text("Total"));
        Assert.Equal(380, GameManager.Moneys);

        Play.Do("click OK", "wait 3");
        Assert.True(Play.Get<LevelDrawlerThreeD>("Level1").Done.activeSelf);
        Assert.False(Play.Get<LevelDrawlerThreeD>("Level2").Done.activeSelf);
        Assert.Equal(Play.Find("Level2").transform.position, Play.Find("MapTank").transform.position);
        Assert.Equal("380", Play.Text("MapMoney"));
    }

    [Fact]
    public void SkipCreditsEachWinOnceWhenTheInterstitialFailsToLoad()
    {
        Play.Start("level1");
        WinAtOnce();
        Assert.Equal("240", Play.Text("Bonus"));

        Play.Do("click Skip");
        Assert.Equal(420, GameManager.Moneys);
        Assert.Equal(420, GameManager.SaveData.Moneys);
        Assert.Equal("420", Play.Text("WinMoney"));
        Assert.False(Play.Find("AdOffer").activeSelf);
        Assert.True(Play.Find("OK").activeSelf);
        // Interstitial.AdsAvailable is false here, so this load fails. After it, money and Total
        // stay as Skip left them.
        AdsManager.instance.LoadInterstitial(string.Empty);
        Play.Do("wait 1");
        Assert.Equal(420, GameManager.Moneys);
        Assert.Equal("240", Play.Text("Total"));

        // A second win in the same run: its Skip credits again, after the failed loads above.
        Play.Do("click OK", "wait 3");
        // Reloads level1 directly instead of calling Play.Start, so that money and ad state carry
        // over into the second win: 420 + 120 = 540.
        Commands.Load("level1");
        WinAtOnce();
        Play.Do("click Skip");
        Assert.Equal(540, GameManager.Moneys);
        Assert.Equal("540", Play.Text("WinMoney"));
    }

    static void WinAtOnce()
    {
        // Damage(5) on every ChaseTank is enough to end the level.
        foreach (ChaseTank enemy in Object.FindObjectsOfType<ChaseTank>())
            enemy.Damage(5);
        // Won before the enemies' first volley: all lives left, 40 + 40 + 40.
        Play.Do("wait 6");
        Assert.Equal("120", Play.Text("Total"));
    }

    [Fact]
    public void AdsManagerOutlivesScenesAndServesAds()
    {
        Play.Start("level1");
        AdsManager ads = AdsManager.instance;
        Commands.Load("menu");
        Assert.Same(ads, AdsManager.instance);
        // Loading the menu keeps the same instance and creates no duplicate.
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
        Assert.True(Advertisement.isInitialized);

        int loaded = 0, shown = 0, hidden = 0, failed = 0, videos = 0, closed = 0;
        ads.OnInterstitialLoaded += () => loaded++;
        ads.OnInterstitialShow += () => shown++;
        ads.OnInterstitialHide += () => hidden++;
        ads.OnInterstitialFailedToLoad += () => failed++;
        ads.OnVideoShow += () => videos++;
        // The finally block restores the flag, so later loads in the run fail again.
        Interstitial.AdsAvailable = true;
        try
        {
            ads.LoadInterstitial(string.Empty);
            ads.ShowInterstitial(string.Empty);
            // A show requested before loading completes raises nothing at once. After 0.02
            // seconds, load, show and hide have each fired once.
            Assert.Equal(0, shown);
            Play.Do("wait 0.02");
            Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { loaded, shown, hidden, failed });
        }
        finally
        {
            Interstitial.AdsAvailable = false;
        }

        ads.ShowVideo();
        Assert.Equal(1, videos);
        AdsController.ShowVideoAd(() => closed++);
        // The close callback has already run by the time ShowVideoAd returns.
        Assert.Equal(1, closed);
        AdsControllerCT2.ShowVideoAd();
        // AdsControllerCT2 raises the same manager's OnVideoShow, which brings videos to 2.
        Assert.Equal(2, videos);
    }
}
