/*
 * xUnit tests that drive the game's ad and Play Games services through the Game harness.
 * Game.Start loads a scene, and Game.Steps and Game.Run advance it. Each test then checks shared
 * static state (GlobalVariables, Banner, Social.localUser) and counts the log lines written to
 * Game.output. Some tests first set switches such as Monetization.result or
 * PlayGamesPlatform.signInFails to choose the outcome.
 */
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Escaping makes characters such as "[" and "%" match literally; the result is the number of
    /// non-overlapping matches in the whole output.
    /// </summary>
    static int Count(string text) { return Regex.Matches(Game.output.ToString(), Regex.Escape(text)).Count; }

    [Fact]
    public void FinishedRewardedAdHidesTheBannerCountsTheGameAndReloadsMainGame()
    {
        Game.Start("GameOver");
        GlobalVariables.currentScore = 300;
        // Ads only become ready after the first step, so readiness is checked before and after it.
        Assert.False(Scenes.ads.isAdReady(true));
        Game.Steps(1);
        Assert.Equal("5.00%", Scenes.percent.percent.text);
        Scenes.ads.ShowBannerAd();
        Assert.True(Advertisement.Banner.isShowing);
        Assert.True(Scenes.ads.isAdReady(true));
        Scenes.ads.ShowRewardedAd();
        // A Finished result hides the banner and raises gameTimes, and the scene switches to
        // MainGame only on the following step.
        Assert.Equal(1, Count("[ad] rewardedVideo shown: Finished"));
        Assert.False(Advertisement.Banner.isShowing);
        Assert.Equal(1, GlobalVariables.gameTimes);
        Game.Steps(1);
        Assert.Equal("MainGame", Scenes.current);
    }

    [Fact]
    public void SkippedRewardedAdGivesNothingAndLeavesTheBanner()
    {
        Game.Start("GameOver");
        Game.Steps(1);
        Scenes.ads.ShowBannerAd();
        // Forces the next rewarded ad to report Skipped instead of Finished.
        Monetization.result = ShowResult.Skipped;
        Scenes.ads.ShowRewardedAd();
        Game.Steps(1);
        Assert.Equal(1, Count("[ad] rewardedVideo shown: Skipped"));
        Assert.True(Advertisement.Banner.isShowing);
        Assert.Equal(0, GlobalVariables.gameTimes);
        Assert.Equal("GameOver", Scenes.current);
    }

    [Fact]
    public void InterstitialWaitsUntilReadyAndRandomAdsShowsThreeInTen()
    {
        Game.Start("GameOver");
        Scenes.ads.ShowAd();
        Assert.Equal(0, Count("[ad] video shown"));
        // The interstitial request made before the ad was ready stays pending and is shown once
        // time advances.
        Game.Run(0.3f);
        Assert.Equal(1, Count("[ad] video shown"));
        for (var i = 0; i < 1000; i++) Scenes.ads.RandomAds();
        // The interstitial shown earlier is subtracted, so 1000 calls at three in ten should give
        // about 300; the range allows for randomness.
        Assert.InRange(Count("[ad] video shown") - 1, 250, 350);
    }

    [Fact]
    public void NoAdsTurnsInterstitialsAndBannersOffButNotRewardedAds()
    {
        Game.Start("GameOver");
        GlobalVariables.noAds = true;
        Game.Steps(1);
        Scenes.ads.ShowAd();
        Scenes.ads.ShowBannerAd();
        Game.Run(1);
        // Summing both counts makes either kind of ad fail the test.
        Assert.Equal(0, Count("[ad] video shown") + Count("[ad] banner shown"));
        Scenes.ads.ShowRewardedAd();
        Assert.Equal(1, Count("[ad] rewardedVideo shown"));
    }

    [Fact]
    public void SignsInAtStartKeepsAchievementsAndScoresAndShowsThem()
    {
        Game.Start("Splash");
        Game.Steps(1);
        Assert.True(Social.localUser.authenticated);
        PlayGamesScript.UnlockAchievement("first");
        PlayGamesScript.IncrementAchievement("runner", 2);
        PlayGamesScript.IncrementAchievement("runner", 3);
        PlayGamesScript.AddScoreToLeaderboard("best", 120);
        PlayGamesScript.ShowAchievementsUI();
        PlayGamesScript.ShowLeaderboardsUI();
        Assert.Equal(1, Count("first: 100"));
        // Increments accumulate: 2 + 3 gives 5.
        Assert.Equal(1, Count("runner: 5"));
        Assert.Equal(1, Count("best: 120"));
    }

    [Fact]
    public void SignedOutTheUiCallsOnlyStartASignIn()
    {
        Game.Start("Splash");
        PlayGamesPlatform.signInFails = true;
        Game.Steps(1);
        PlayGamesScript.ShowAchievementsUI();
        PlayGamesScript.ShowLeaderboardsUI();
        // One failure comes from the startup step and one from each UI call.
        Assert.Equal(3, Count("sign-in failed"));
        PlayGamesPlatform.signInFails = false;
        PlayGamesScript.ShowAchievementsUI();
        Assert.True(Social.localUser.authenticated);
        // The leading space matches only UI log lines, so even the successful sign-in opens no UI.
        Assert.Equal(0, Count(" UI"));
    }
}
