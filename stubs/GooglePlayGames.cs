// Stand-in for Google Play Games, a sign-in and leaderboard service that can't be reached here:
// signing in succeeds, scores are kept in memory and the leaderboard is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		List<(string board, long score)> scores = new List<(string, long)>();

		public static PlayGamesPlatform Activate () {
			var platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback(true);
		}

		public void ReportScore (long score, string board, Action<bool> callback) {
			scores.Add((board, score));
			callback(true);
		}

		public void ShowLeaderboardUI (string board) {
			Debug.Log("Leaderboard " + board + ": " + string.Join(", ", scores.Where(s => s.board == board).Select(s => s.score)));
		}
	}
}
