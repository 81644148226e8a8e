/*
 * Checks the ad, analytics, notification and Facebook hooks by the lines they print to Output and
 * the PlayerPrefs they write. Taking Output.Length before an action lets a test look only at what
 * later steps printed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : Harness
{
    [Fact]
    public void AWatchedRewardedVideoSkipsToTheNextLevel()
    {
        Do("wait 1", "click btn_play", "wait 0.1");
        var skip = Find("btn_skip").GetComponent<Button>();
        // The skip button starts disabled after play, and a click then shows no video; it becomes
        // usable after a second.
        Assert.False(skip.interactable);
        Do("click btn_skip");
        Assert.DoesNotContain("rewardedVideo started", Output);
        Do("wait 1");
        Assert.True(skip.interactable);
        Do("click btn_restart_level", "wait 1", "click btn_play", "click btn_skip", "wait 1");
        Assert.Contains("Analytics: LevelComplete 0", Output);
        Assert.Contains("Analytics: LevelSkip 0", Output);
        // A watched video logs the skip for level index 0 once, saves rnd_level 1 and loads level
        // 2.
        Assert.Single(Regex.Matches(Output, "LevelSkip"));
        Assert.Equal(1, PlayerPrefs.GetInt("rnd_level"));
        Assert.Equal("Level 2", TextOf("txt_level"));
        Assert.NotNull(Find("level_2(Clone)"));

        Do("click btn_skip", "click btn_skip", "wait 1");
        // Two clicks in a row still leave the level_2 clone as LevelsManager's go_level.
        Assert.Same(Find("level_2(Clone)"), Find("camera").GetComponent<LevelsManager>().go_level);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void ASkippedOrFailedVideoLeavesTheLevel(ShowResult result)
    {
        Do("wait 3", "click btn_play", "wait 0.1");
        Advertisement.NextResult = result;
        Do("click btn_skip", "wait 1");
        Assert.Contains("Ads: rewardedVideo " + result, Output);
        Assert.DoesNotContain("LevelSkip", Output);
        Assert.Equal("Level 1", TextOf("txt_level"));
        // Only a failed video prints the warning; neither result skips the level.
        Assert.Equal(result == ShowResult.Failed, Output.Contains("Warning: The ad did not finish due to an error."));
    }

    [Fact]
    public void TheBannerShowsOnceReadyAndNoAdsHidesItForLaterLaunches()
    {
        Do("wait 3");
        Assert.Contains("Ads: initialize", Output);
        Assert.Contains("Ads: banner bannerPlacement shown", Output);
        Do("click btn_play", "click btn_no_ads");
        Assert.Contains("Ads: banner hidden", Output);
        // No ads hides the banner and saves no_ads as 1, after which a relaunch prints no ad line
        // at all.
        Assert.Equal(1, PlayerPrefs.GetInt("no_ads"));

        int seen = Output.Length;
        Relaunch();
        Do("wait 3");
        Assert.DoesNotContain("Ads:", Output.Substring(seen));
    }

    [Fact]
    public void NoAdsBeforeTheBannerIsReadyStopsTheWait()
    {
        Do("wait 1", "click btn_play", "click btn_no_ads", "wait 3");
        // Pressing no ads before the banner is ready means it is never shown, even after three
        // more seconds.
        Assert.DoesNotContain("banner bannerPlacement shown", Output);
    }

    [Fact]
    public void AnalyticsEventsCarryTheLevelIndex()
    {
        Do("wait 1", "click btn_play");
        Assert.Contains("Analytics: GameStart", Output);
        Swipe(200, 0);
        Do("wait 1.5", "click btn_ok", "wait 1", "quit");
        Assert.Contains("Analytics: LevelComplete 0", Output);
        // Completion is logged with the index of the level won (0) and quitting with the current
        // one (1).
        Assert.Contains("Analytics: LevelQuit 1", Output);
    }

    [Fact]
    public void TheDailyReminderIsScheduledOnItsChannelADayAhead()
    {
        Do("wait 0.1");
        Assert.Contains("Notifications: channel channel_id registered (Default Channel, High importance)", Output);
        Assert.Contains("Notifications: \"Cube Maze\" \"Solve it\" scheduled on channel_id", Output);
        var reminder = AndroidNotificationCenter.scheduled.Last();
        // The last scheduled reminder fires between 23.9 and 24 hours from now.
        Assert.InRange((reminder.FireTime - DateTime.Now).TotalHours, 23.9, 24);
    }

    [Fact]
    public void FacebookInitialisesOnceAndActivatesTheAppOnEveryLoad()
    {
        Do("wait 1");
        Assert.Contains("Facebook: Init\nFacebook: app activated", Output);
        int seen = Output.Length;
        Do("click btn_play", "click btn_restart_level", "wait 0.1");
        Assert.Contains("Facebook: app activated", Output.Substring(seen));
        // Reloading the scene activates the app again without a second Init.
        Assert.DoesNotContain("Facebook: Init", Output.Substring(seen));

        FB.onHideUnity(false);
        // Hiding Unity for Facebook pauses time and showing it again resumes.
        Assert.Equal(0, Time.timeScale);
        FB.onHideUnity(true);
        Assert.Equal(1, Time.timeScale);
    }
}
