// Stand-in for Google Play Games: sign-in and achievements, keeping each achievement's percent in the process.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100; } }
        public bool hidden;
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class LocalUser
    {
        public string id { get; internal set; }
    }

    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        bool signedIn;
        public LocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>The game's achievements as the console defines them: id and whether it starts hidden.</summary>
        public void DefineAchievements(IEnumerable<KeyValuePair<string, bool>> idAndHidden)
        {
            achievements.Clear();
            foreach (var a in idAndHidden) achievements[a.Key] = new Achievement { id = a.Key, hidden = a.Value };
        }

        /// <summary>Signs in the device's account, named by PLAYGAMES_USER (local-player by default).</summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            localUser.id = Environment.GetEnvironmentVariable("PLAYGAMES_USER") ?? "local-player";
            callback(true);
        }

        public bool IsAuthenticated() { return signedIn; }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.Values.Select(a => (IAchievement)new Achievement { id = a.id, percentCompleted = a.percentCompleted, hidden = a.hidden }).ToArray());
        }

        /// <summary>Keeps the highest percent reported; 0 reveals a hidden achievement; an unknown id fails.</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!signedIn || !achievements.TryGetValue(achievementID, out var a)) { callback(false); return; }
            if (progress == 0) a.hidden = false;
            a.percentCompleted = Math.Min(100, Math.Max(a.percentCompleted, progress));
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            foreach (var a in achievements.Values)
                Console.WriteLine("[Achievements] {0}: {1:0.#}%{2}", a.id, a.percentCompleted, a.hidden ? " (hidden)" : a.completed ? " (completed)" : "");
        }
    }
}
