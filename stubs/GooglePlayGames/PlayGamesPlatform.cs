// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): a local
// player signs in at once, and scores, achievement progress and steps are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public class Achievement
    {
        public string Id;
        public int CurrentSteps;
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        /// <summary>
        /// Here sign-in succeeds at once with no sign-in flow, unlike the plugin, which signs in to
        /// Play Games.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback?.Invoke(true);
        public string userName => "Player";
        public string id => "local";
        public bool underage => false;
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        // Scores reported per leaderboard id, in the order reported.
        public Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        // Last progress reported per achievement id.
        public Dictionary<string, double> progress = new Dictionary<string, double>();
        // Steps added per incremental achievement id.
        public Dictionary<string, int> steps = new Dictionary<string, int>();

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            // Here the configuration is ignored.
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        /// <summary>
        /// Here scores are only kept in memory and always reported as sent, unlike the plugin,
        /// which sends them to the service.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out var list))
                scores[board] = list = new List<long>();
            list.Add(score);
            callback?.Invoke(true);
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            this.progress[id] = progress;
            callback?.Invoke(true);
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            this.steps.TryGetValue(id, out int held);
            this.steps[id] = held + steps;
            callback?.Invoke(true);
        }

        public Achievement GetAchievement(string id)
        {
            steps.TryGetValue(id, out int held);
            return new Achievement { Id = id, CurrentSteps = held };
        }

        /// <summary>
        /// Here the scores kept are written to the log, unlike the plugin, which opens the
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + scores.Count);
            foreach (var board in scores.Keys)
                LogBoard(board);
        }

        public void ShowLeaderboardUI(string id)
        {
            LogBoard(id);
        }

        void LogBoard(string id)
        {
            scores.TryGetValue(id, out var list);
            Debug.Log("Leaderboard " + id + ": " + (list == null ? "no scores" : string.Join(", ", list)));
        }

        public void ShowAchievementsUI()
        {
            var ids = new SortedSet<string>(progress.Keys);
            ids.UnionWith(steps.Keys);
            Debug.Log("Achievements: " + ids.Count);
            foreach (var id in ids)
            {
                string text = "Achievement " + id + ":";
                if (progress.TryGetValue(id, out double p))
                    text += " progress " + p;
                if (steps.TryGetValue(id, out int s))
                    text += " steps " + s;
                Debug.Log(text);
            }
        }
    }
}
