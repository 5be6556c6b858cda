// Job 11: achievements, the awards badge, the awards and leaderboard buttons, scores reported after
// death, the 7-day streak; and the unlocking rules (GameCore.PlayAndAchievements.cs reportAchievementProgress).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using Xunit;

public class AchievementTests : GameTest
{
    // Achievement ids are AwardsClass indices; the stand-in keeps progress by "ACHIEVEMENT_ID_<index + 1>".
    static double Progress(int index) =>
        LocalPlayer.Progress.TryGetValue("ACHIEVEMENT_ID_" + (index + 1).ToString("00"), out double p) ? p : 0;

    static string Unlocked() => string.Join(",", Enumerable.Range(0, 16).Where(i => Progress(i) >= 100));

    // A tap starts a round; left alone the ball dies (10 points, no coin, on this seed's track).
    // hold: frames the touch is held; distance > 0 keeps the round's distance there (score = distance / 1.5).
    static void Round(int hold = 0, float distance = 0f)
    {
        Press();
        for (int i = 0; i < hold; i++) EngineLoop.Step(1f / 60f);
        Release();
        for (int i = 0; i < 3600 && Core<bool>("bGameStarted"); i++)
        {
            if (distance > 0f) SetCore("SessionDistance", distance);
            EngineLoop.Step(1f / 60f);
        }
        Wait(4f);
    }

    [Fact]
    public void HundredthPlayUnlocksAnAwardWithBadgeAndScoreThenTheButtonsOpenTheScreens()
    {
        Returning(99);
        Launch();
        Round();

        Assert.Equal(100, Progress(AwardsClass.PLAY_100_TIMES));
        Assert.Equal('t', PlayerPrefs.GetString("Awards")[AwardsClass.PLAY_100_TIMES]);
        Assert.Contains(new KeyValuePair<string, long>("LEADERBOARD_ID", 10), LocalPlayer.Scores);
        int count = LocalPlayer.Progress.Count;   // with GET_10_WO_PICKING
        Assert.True(Shown("AwardsBadge"));
        Assert.Equal(count.ToString(), TextOf("AwardsBadgeCount"));
        Assert.Equal(count, PlayerPrefs.GetInt("UncheckedAwards"));

        Click("Awards");
        Wait(1f);
        Assert.Equal(1, LocalPlayer.AchievementsScreensOpened);
        Assert.False(Shown("AwardsBadge"));
        Assert.Equal(0, PlayerPrefs.GetInt("UncheckedAwards", -1));

        Click("Leaderboard");
        Assert.Equal(1, LocalPlayer.LeaderboardScreensOpened);
    }

    // One round from saved progress: plays so far, best score, records beaten so far.
    [Theory]
    [InlineData(99, 0, 0, 0, 0f, "6,11")]      // the 100th play; 10 points without a coin
    [InlineData(98, 0, 0, 0, 0f, "11")]        // the 99th
    [InlineData(100, 0, 0, 0, 0f, "11")]       // the 101st: exactly 100 only
    [InlineData(999, 0, 0, 0, 0f, "7,11")]     // the 1000th
    [InlineData(20, 5, 0, 0, 0f, "4,11")]      // the first record beaten
    [InlineData(20, 5, 9, 0, 0f, "5,11")]      // the tenth
    [InlineData(20, 5, 1, 0, 0f, "11")]        // the second: neither
    [InlineData(20, 0, 0, 100, 0f, "")]        // 10 points but a coin picked
    [InlineData(3, 30, 0, 0, 0f, "")]          // tutorial track: 1 point
    [InlineData(20, 0, 0, 0, 10.6f, "3")]      // died at exactly 7
    [InlineData(20, 0, 0, 0, 12.1f, "")]       // at 8
    [InlineData(20, 0, 0, 0, 100f, "11,12")]          // 66: past 50 only
    [InlineData(20, 0, 0, 0, 751f, "11,12,13,14")]    // 500
    public void RoundRules(int played, int best, int beaten, int hold, float distance, string unlocked)
    {
        Returning(played, best);
        PlayerPrefs.SetInt("Stat_BeatenRecords", beaten);
        Launch();
        Round(hold, distance);
        Assert.Equal(unlocked, Unlocked());
    }

    [Theory]
    [InlineData("ttttttfttttttttf", true)]     // all but PLAY_100_TIMES and ALL_ACHIEVEMENTS
    [InlineData("ttttttftfttttttf", false)]    // SHARE_SCORE still locked too
    public void AllAchievementsWhenAllButOneAreUnlocked(string saved, bool all)
    {
        Returning(99);
        PlayerPrefs.SetString("Awards", saved);
        Launch();
        Round();
        Assert.Equal(100, Progress(AwardsClass.PLAY_100_TIMES));
        Assert.Equal(all ? 100 : 0, Progress(AwardsClass.ALL_ACHIEVEMENTS));
        Assert.Equal(all ? "2" : "1", TextOf("AwardsBadgeCount"));
    }

    [Fact]
    public void SignedOutNothingIsUnlockedReportedOrOpened()
    {
        LocalPlayer.RefuseSignIn = true;
        Returning(99);
        Launch();
        Round();
        Assert.DoesNotContain('t', PlayerPrefs.GetString("Awards", ""));
        Assert.False(Shown("AwardsBadge"));
        Assert.Empty(LocalPlayer.Scores);

        Click("Awards");
        Click("Leaderboard");
        Assert.Equal(0, LocalPlayer.AchievementsScreensOpened + LocalPlayer.LeaderboardScreensOpened);
        Assert.Equal(0, PlayerPrefs.GetInt("SocialModule", 1));
    }

    // GameCore.Startup Start: the streak grows on the day after the last day played, which is then today.
    [Theory]
    [InlineData(-1, 6, 7)]   // yesterday, 6 days in a row: the 7th
    [InlineData(-1, 5, 6)]
    [InlineData(-3, 6, 1)]   // a day missed: starts again
    [InlineData(0, 6, 6)]    // again today: unchanged
    [InlineData(null, 0, 1)] // first launch
    public void SevenDayStreak(int? lastPlayed, int streak, int expected)
    {
        if (lastPlayed != null)
        {
            PlayerPrefs.SetString("LastDayPlayed", DateTime.Now.AddDays(lastPlayed.Value).ToBinary().ToString());
            PlayerPrefs.SetInt("SubsequentDaysPlaying", streak);
        }
        Launch();
        Assert.Equal(expected, PlayerPrefs.GetInt("SubsequentDaysPlaying"));
        Assert.Equal(expected == 7 ? 100 : 0, Progress(AwardsClass.RETURN_EVERYDAY_FOR_WEEK));
        Assert.Equal(DateTime.Now.Date, DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("LastDayPlayed"))).Date);
    }
}
