// Stand-in for the Google Play Games plug-in: sign-in, achievements and leaderboard scores
// kept in memory (no network); the "UI" calls print to standard output.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public class Achievement {
		public int CurrentSteps { get; internal set; }
		public bool IsUnlocked { get; internal set; }
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		class User : ILocalUser {
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		static PlayGamesPlatform instance;
		User user = new User();
		Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		Dictionary<string, long> scores = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		internal static void Reset() {
			instance = null;
			Social.Active = null;
		}

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut() {
			user.authenticated = false;
		}

		public Achievement GetAchievement(string id) {
			Achievement a;
			if (!achievements.TryGetValue(id, out a)) {
				a = new Achievement();
				achievements[id] = a;
			}
			return a;
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback) {
			if (user.authenticated) GetAchievement(id).CurrentSteps += steps;
			Reply(callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (user.authenticated) {
				Achievement a = GetAchievement(achievementID);
				if (progress >= 100) a.IsUnlocked = true;
			}
			Reply(callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (user.authenticated) scores[board] = score;
			Reply(callback);
		}

		public long GetScore(string board) {
			long s;
			return scores.TryGetValue(board, out s) ? s : 0;
		}

		public void ShowAchievementsUI() {
			Console.WriteLine("[PlayGames] Achievements:");
			foreach (KeyValuePair<string, Achievement> p in achievements)
				Console.WriteLine("  " + p.Key + ": steps " + p.Value.CurrentSteps + (p.Value.IsUnlocked ? ", unlocked" : ", locked"));
		}

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("[PlayGames] Leaderboard " + board + ": score " + GetScore(board));
		}

		void Reply(Action<bool> callback) {
			if (callback != null) callback(user.authenticated);
		}
	}
}
