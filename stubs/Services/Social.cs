// Stand-in for Unity's Social API (Game Center / Google Play sign-in and leaderboards): signs in a
// local user at once and keeps the scores reported to it, printing one line for each.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine("social: signed in");
				callback(true);
			}
		}

		/// <summary>The best score reported to each leaderboard.</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok)
			{
				long best;
				Scores[board] = Scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
				Console.WriteLine("social: score " + score + " reported to " + board);
			}
			callback(ok);
		}

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("social: leaderboard shown");
		}
	}
}
