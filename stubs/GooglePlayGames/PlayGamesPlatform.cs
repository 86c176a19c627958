// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames).
// A small working replacement written for this project from how the game's scripts call it;
// it is not the vendor's code. No sign-in service is contacted: sign-in succeeds unless
// PlayGamesPlatform.signInFails is set, and scores/progress/UI calls are only recorded.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled;
		public static bool signInFails;   // set by a test to make Authenticate fail

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		public readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();
		public bool achievementsUIShown;
		public string lastLeaderboardShown;

		// Creates the single instance if needed and makes it Social.Active.
		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, System.Action<bool> callback)
		{
			if (board != null)
				reportedScores[board] = score;
			if (callback != null)
				callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			if (achievementID != null)
				reportedProgress[achievementID] = progress;
			if (callback != null)
				callback(user.authenticated);
		}

		public void ShowAchievementsUI()
		{
			achievementsUIShown = true;
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			lastLeaderboardShown = leaderboardId;
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		bool signedIn;

		public bool authenticated
		{
			get { return signedIn; }
		}

		// Signs in unless PlayGamesPlatform.signInFails, and calls back at once with the result.
		public void Authenticate(System.Action<bool> callback)
		{
			signedIn = !PlayGamesPlatform.signInFails;
			if (callback != null)
				callback(signedIn);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	// GooglePlayController has `using GooglePlayGames.BasicApi;` but uses nothing from it.
	// A namespace only exists in C# if it declares a type, so this empty placeholder keeps that using valid.
	internal static class BasicApiNamespace
	{
	}
}
