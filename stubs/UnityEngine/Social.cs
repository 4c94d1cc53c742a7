// Stand-in for UnityEngine.Social with the engine's local platform, in place of Google Play games services:
// the local user signs in; ReportScore keeps scores per board; LoadScores returns them; ShowLeaderboardUI prints the board.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string id { get { return "local"; } }
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[Social] local user signed in");
                callback(true);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
        }

        static LocalUser s_user = new LocalUser();
        static readonly Dictionary<string, List<Score>> s_boards = new Dictionary<string, List<Score>>();

        public static ILocalUser localUser { get { return s_user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!s_user.authenticated) { callback(false); return; }
            if (!s_boards.ContainsKey(board)) s_boards[board] = new List<Score>();
            // Each report adds a new entry, so one user can hold several places on a board,
            // whereas Google Play games services keeps only each player's best score.
            s_boards[board].Add(new Score { userID = s_user.id, value = score });
            s_boards[board].Sort((a, b) => b.value.CompareTo(a.value));
            callback(true);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            callback(s_boards.TryGetValue(board, out List<Score> scores) ? scores.ToArray() : new IScore[0]);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, List<Score>> board in s_boards)
            {
                Console.WriteLine("[Social] leaderboard " + board.Key);
                for (int i = 0; i < board.Value.Count; i++)
                    Console.WriteLine("  " + (i + 1) + ". " + board.Value[i].userID + " " + board.Value[i].value);
            }
            if (s_boards.Count == 0) Console.WriteLine("[Social] leaderboard: no scores yet");
        }

        internal static void Reset()
        {
            s_user = new LocalUser();
            s_boards.Clear();
        }
    }
}
