// Stand-in for Unity's static Social API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// every call is forwarded to Social.Active, which PlayGamesPlatform.Activate() sets.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        // Set by PlayGamesPlatform.Activate(); null until then.
        public static ISocialPlatform Active { get; set; }

        static ISocialPlatform Platform
        {
            get
            {
                // Unity picks a default platform when none has been set; this stub throws until
                // Active is assigned.
                if (Active == null)
                    throw new InvalidOperationException("Social.Active is not set: call PlayGamesPlatform.Activate() first.");
                return Active;
            }
        }

        public static ILocalUser localUser => Platform.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Platform.ReportScore(score, board, callback);

        public static void ReportProgress(string id, double progress, Action<bool> callback) => Platform.ReportProgress(id, progress, callback);

        public static void ShowLeaderboardUI() => Platform.ShowLeaderboardUI();

        public static void ShowAchievementsUI() => Platform.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string id, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }
}
