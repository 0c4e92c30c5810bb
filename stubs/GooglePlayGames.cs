// Stand-in for Google Play Games (GooglePlayGames): no sign-in service can be reached here. Authenticate
// signs in a local player; the leaderboards are kept in memory. Each call prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        static Dictionary<string, long> best = new Dictionary<string, long>();

        public void Authenticate(Action<bool> callback)
        {
            Social.localUser.authenticated = true;
            Console.WriteLine("play games: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, best.GetValueOrDefault(board));
            Console.WriteLine($"play games: score {score} reported to {board}");
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine($"play games: leaderboard {board}: " + (best.TryGetValue(board, out var s) ? "local player " + s : "no scores"));
    }
}
