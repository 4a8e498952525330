/*
 * Stand-in for the engine's sign-in and leaderboard service (UnityEngine.Social and
 * UnityEngine.SocialPlatforms). No service is reached: the local player is signed in one frame
 * after asking, and each report and screen is printed.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            Engine.Later(() => { authenticated = true; Console.WriteLine("Social: signed in"); callback(true); });
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Social: score " + score + " reported to " + board);
            callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Social: achievement " + achievementID + " at " + progress + "%");
            callback(localUser.authenticated);
        }

        public static void ShowAchievementsUI() { Console.WriteLine("Social: achievements screen"); }
        public static void ShowLeaderboardUI() { Console.WriteLine("Social: leaderboard screen"); }
    }
}
