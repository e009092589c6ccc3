// Stand-in for the sign-in plugin (GooglePlayGames): no server; it signs in a local player and
// keeps the reported scores and achievements in memory, so they can be read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        private readonly LocalPlayer player = new LocalPlayer();

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return player; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Scores and achievement progress are only kept in memory here, and only while signed
            // in; the real plugin reports them to the online service.
            if (player.signedIn)
                scores[board] = score;
            callback(player.signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (player.signedIn)
                achievements[achievementID] = progress;
            callback(player.signedIn);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[sign-in] achievements: " + string.Join(", ", achievements.Keys));
        }

        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("[sign-in] leaderboard " + board + ": " + scores.GetValueOrDefault(board));
        }

        public void SignOut()
        {
            player.signedIn = false;
        }

        class LocalPlayer : ILocalUser
        {
            public bool signedIn;
            public string userName { get { return "Local player"; } }
            public string id { get { return "local"; } }
            public bool underage { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds at once in this stub, with no account or dialog, unlike
                // the real plugin, where authentication can fail.
                signedIn = true;
                callback(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
        void OnStateLoaded(bool success, int slot, byte[] data);
        byte[] OnStateConflict(int slot, byte[] local, byte[] server);
        void OnStateSaved(bool success, int slot);
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only here so that the callers' using of this namespace resolves; they call nothing in it.
    /// </summary>
    internal static class Namespace
    {
    }
}
