// Stand-ins for the phone's services: Google Play Games (sign-in succeeds, the best reported score is kept per
// leaderboard, and showing a leaderboard prints it), the ad network (an ad shows at once; a rewarded video is loaded
// and watched unless a test's own call says not) and the app store (it answers unpaid: only a test's own call marks
// a product bought).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder RequestServerAuthCode(bool forceRefresh) => this;
			public Builder RequestIdToken() => this;
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; }
		public static bool DebugLogEnabled;
		public readonly Dictionary<string, long> m_Scores = new Dictionary<string, long>();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;

		public void Authenticate(Action<bool> callback) => callback(true);

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			m_Scores[board] = Math.Max(score, m_Scores.GetValueOrDefault(board));
			callback(true);
		}

		public void ShowLeaderboardUI(string leaderboardId) =>
			Debug.Log($"Leaderboard {leaderboardId}: best score {m_Scores.GetValueOrDefault(leaderboardId)}");
	}
}

public static class AdNetwork
{
	public static bool s_RewardedLoaded = true;
	public static bool s_RewardedWatched = true;
	public static int s_InterstitialsShown;

	public static void ShowInterstitial()
	{
		s_InterstitialsShown++;
		Debug.Log("[ad] interstitial");
	}

	public static void ShowRewarded(Action<bool> onClosed)
	{
		Debug.Log("[ad] rewarded video");
		onClosed(s_RewardedWatched);
	}
}

public static class AppStore
{
	public static readonly HashSet<string> s_Bought = new HashSet<string>();

	/// <summary>True when the product is paid for.</summary>
	public static bool Purchase(string productId) => s_Bought.Contains(productId);
}
