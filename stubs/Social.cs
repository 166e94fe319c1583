// Stand-in for the achievements service (Google Play Games behind Unity's Social API): it knows
// the achievements reported to it in this run, none at first. No sign-in, no server.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted;
            public bool completed { get { return percentCompleted >= 100; } }
        }

        static Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(new List<IAchievement>(achievements.Values).ToArray());
        }

        /// <summary>Records the progress of one achievement; it is completed at 100.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress };
            callback(true);
        }
    }
}
