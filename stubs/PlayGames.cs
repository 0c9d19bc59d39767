// Stand-in for Google Play Games (GooglePlayGames) and Unity's social API (UnityEngine.Social,
// UnityEngine.SocialPlatforms): a local player signs in, and leaderboards keep each board's best score.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    // The player of this machine: signing in always works and names them after the system user.
    public sealed class LocalUser
    {
        internal LocalUser()
        {
        }

        public string userName { get; private set; } = "";
        public string id { get; private set; } = "";
        public bool underage { get { return false; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.UserName;
            if (string.IsNullOrEmpty(name))
                name = "Player";
            userName = name;
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(name));
            id = "local-" + Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            authenticated = true;
            if (callback != null)
                callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // Unity's default platform, local too, until Play Games is activated.
        static PlayGamesPlatform active = new PlayGamesPlatform();

        public static PlayGamesPlatform Active
        {
            set { active = value; }
        }

        public static LocalUser localUser
        {
            get { return active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            active.ShowLeaderboardUI();
        }

        internal static void ResetState()
        {
            active = new PlayGamesPlatform();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration()
        {
        }

        public sealed class Builder
        {
            // The local service asks for no permission, so the rationale is not kept.
            public Builder WithPermissionRationale(string rationale)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    // The games service is played on this machine: a local player and local leaderboards.
    public sealed class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        readonly SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        internal PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        // The configuration changes nothing (see the builder). A second call keeps the platform already
        // made, and with it the signed-in player.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public LocalUser localUser { get; } = new LocalUser();

        public bool IsAuthenticated()
        {
            return localUser.authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
                bestScores[board] = score;
            if (callback != null)
                callback(true);
        }

        public void ShowLeaderboardUI()
        {
            if (bestScores.Count == 0)
            {
                UnityEngine.Debug.Log("Leaderboards: no scores yet");
                return;
            }
            foreach (KeyValuePair<string, long> board in bestScores)
                UnityEngine.Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
        }

        internal static void ResetState()
        {
            instance = null;
        }
    }
}
