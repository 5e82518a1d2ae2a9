// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform) and Unity's Social API
// (UnityEngine.Social, UnityEngine.SocialPlatforms): local only. The local user signs in unless a
// test makes sign-in fail; progress, increments and scores are kept in memory and the achievements
// and leaderboard UIs print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active stays null until PlayGamesPlatform.Activate, so Social calls made before it throw
        /// here, while Unity supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active;
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance;
        public static bool signInFails;
        public Dictionary<string, double> achievements = new Dictionary<string, double>();
        public Dictionary<string, long> scores = new Dictionary<string, long>();

        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds at once and calls back before returning, unlike Play Games, whose
            // sign-in completes asynchronously.
            authenticated = !signInFails;
            Console.WriteLine("[play games] sign-in " + (authenticated ? "succeeded" : "failed"));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = progress;
            callback(authenticated);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            double done;
            achievements.TryGetValue(achievementID, out done);
            ReportProgress(achievementID, done + steps, callback);
        }

        // A leaderboard keeps the best score reported.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (authenticated && (!scores.TryGetValue(board, out best) || score > best)) scores[board] = score;
            callback(authenticated);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[play games] achievements UI");
            foreach (var a in achievements) Console.WriteLine("[play games]   " + a.Key + ": " + a.Value);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[play games] leaderboard UI");
            foreach (var s in scores) Console.WriteLine("[play games]   " + s.Key + ": " + s.Value);
        }
    }
}
