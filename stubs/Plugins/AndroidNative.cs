// Stand-in for the Android Native plug-in: its singletons (SA.Common.Pattern), dialogs, Google
// Analytics and Play Games sign-in and leaderboards. No device or service here: dialogs and
// analytics print what they start, sign-in succeeds, and the best score of each leaderboard is kept
// in memory.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance => instance ??= new T();
    }
}

public class AndroidMessage
{
    public static void Create(string title, string message) => Console.WriteLine("Dialog \"" + title + "\": " + message);
}

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
{
    public static AndroidGoogleAnalytics instance => Instance;

    public void StartTracking() => Console.WriteLine("Google Analytics: tracking started");
    public void SetTrackerID(string trackingID) => Console.WriteLine("Google Analytics: tracker " + trackingID);
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static GPConnectionState State { get; private set; }

    public void Connect()
    {
        State = GPConnectionState.STATE_CONNECTED;
        Console.WriteLine("Play Games: signed in");
    }
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    readonly Dictionary<string, long> best = new Dictionary<string, long>();

    public void SubmitScoreById(string leaderboardId, long score)
    {
        if (!best.TryGetValue(leaderboardId, out long old) || score > old) best[leaderboardId] = score;
    }

    public void ShowLeaderBoardsUI()
    {
        foreach (KeyValuePair<string, long> board in best) Console.WriteLine("Play Games leaderboard " + board.Key + ": " + board.Value);
    }
}
