// Stand-in for Unity's Social API and the Google Play Games plugin: one local player, no server.
// Sign-in succeeds at once; scores and achievement progress are kept in LocalPlayer (for tests).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// LocalUser, Social and PlayGamesPlatform all forward to the static LocalPlayer, so one
    /// sign-in serves both APIs; reports made while signed out are dropped and their callbacks get
    /// false.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated => LocalPlayer.Authenticated;

        public void Authenticate(Action<bool> callback)
        {
            if (!LocalPlayer.Authenticated)
            {
                LocalPlayer.Authenticated = !LocalPlayer.RefuseSignIn;
                Console.WriteLine(LocalPlayer.Authenticated ? "Social: signed in as the local player" : "Social: sign-in refused");
            }
            callback?.Invoke(LocalPlayer.Authenticated);
        }
    }

    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed => percentCompleted >= 100;
    }

    // The one player's state, shared by Social and PlayGamesPlatform. The fields are for tests.
    public static class LocalPlayer
    {
        public static readonly LocalUser User = new LocalUser();
        public static bool Authenticated;
        public static bool RefuseSignIn;   // test-only: Authenticate fails while set
        public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public static int AchievementsScreensOpened, LeaderboardScreensOpened;

        internal static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Authenticated)
            {
                Scores.Add(new KeyValuePair<string, long>(board, score));
                Console.WriteLine("Social: score " + score + " reported to " + board);
            }
            callback?.Invoke(Authenticated);
        }

        internal static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (Authenticated)
            {
                Progress[id] = Math.Max(progress, Progress.TryGetValue(id, out double old) ? old : 0);
                Console.WriteLine("Social: achievement " + id + " at " + progress + "%");
            }
            callback?.Invoke(Authenticated);
        }

        internal static void ShowAchievementsUI()
        {
            if (!Authenticated) return;
            AchievementsScreensOpened++;
            Console.WriteLine("Social: achievements screen opened");
        }

        internal static void ShowLeaderboardUI()
        {
            if (!Authenticated) return;
            LeaderboardScreensOpened++;
            Console.WriteLine("Social: leaderboard screen opened");
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            LocalPlayer.Progress.Clear();
            Console.WriteLine("Social: all achievements reset");
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser => LocalPlayer.User;
        public static void ReportScore(long score, string board, Action<bool> callback) { LocalPlayer.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { LocalPlayer.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { LocalPlayer.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    // Signs in the same local player as Social (Activate is what routes Social through it on a device).
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        /// <summary>
        /// The configuration is ignored here, while the plugin sets up its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance ??= new PlayGamesPlatform(); }
        /// <summary>
        /// The plugin's Activate makes Social route its calls to Play Games; this one only returns
        /// Instance.
        /// </summary>
        public static PlayGamesPlatform Activate() { return Instance; }

        public bool IsAuthenticated() { return LocalPlayer.Authenticated; }
        public void ReportScore(long score, string board, Action<bool> callback) { LocalPlayer.ReportScore(score, board, callback); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { LocalPlayer.ReportProgress(achievementID, progress, callback); }

        // The completed achievements (progress 100 or more).
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            // Unfinished achievements are left out here; the plugin also returns those, with their
            // progress.
            IAchievement[] done = LocalPlayer.Progress.Where(p => p.Value >= 100)
                .Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray();
            callback?.Invoke(done);
        }
    }
}
