// Stand-in for Unity's Social API (the platform leaderboards outside Android): signs in at once and
// keeps the best score reported for each leaderboard, in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static Dictionary<string, long> best = new Dictionary<string, long>();

        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in best) Console.WriteLine("Leaderboard " + board.Key + ": " + board.Value);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) => callback(true);
    }
}
