// Stand-in for Google Play Games (GooglePlayGames) and Unity's social API (UnityEngine.Social,
// UnityEngine.SocialPlatforms): a local player signs in, and leaderboards keep each board's best score.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool underage { get; }
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowLeaderboardUI();
    }

    // The player of this machine: signing in always works and names them after the system user.
    internal sealed class LocalUser : ILocalUser
    {
        public string userName { get; private set; } = "";
        public string id { get; private set; } = "";
        public bool underage { get { return false; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.UserName;
            if (string.IsNullOrEmpty(name))
            {
                name = "Player";
            }
            userName = name;
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(name));
            id = "local-" + Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }
    }

    // Unity's default platform before any other is activated; also serves as Play Games' backend here.
    internal sealed class LocalPlatform : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();
        private readonly SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowLeaderboardUI()
        {
            if (bestScores.Count == 0)
            {
                Debug.Log("Leaderboards: no scores yet");
                return;
            }
            foreach (KeyValuePair<string, long> board in bestScores)
            {
                Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active = new LocalPlatform();

        public static ISocialPlatform Active
        {
            get { return active; }
            set { active = value ?? new LocalPlatform(); }
        }

        public static ILocalUser localUser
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
            active = new LocalPlatform();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        internal readonly string permissionRationale;

        private PlayGamesClientConfiguration(string permissionRationale)
        {
            this.permissionRationale = permissionRationale;
        }

        public sealed class Builder
        {
            private string rationale = "";

            public Builder WithPermissionRationale(string rationale)
            {
                this.rationale = rationale ?? "";
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(rationale);
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        // The games service is played on this machine: a local player and local leaderboards.
        private readonly LocalPlatform service = new LocalPlatform();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        // The local service asks for no permission, so the configuration changes nothing. A second call
        // keeps the platform already made, and with it the signed-in player.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return service.localUser; }
        }

        public bool IsAuthenticated()
        {
            return service.localUser.authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            service.ReportScore(score, board, callback);
        }

        public void ShowLeaderboardUI()
        {
            service.ShowLeaderboardUI();
        }

        internal static void ResetState()
        {
            instance = null;
        }
    }
}
