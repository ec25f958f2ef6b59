// Stand-in for the phone's games service: sign-in and achievements. Sign-in waits for
// the user's `answer` (1 accepts, 0 refuses); achievements are printed.
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// One per process, so that a sign-in lasts across scenes.
		private static PlayGamesPlatform instance;

		private PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static void Activate()
		{
			if (instance == null) {
				instance = new PlayGamesPlatform();
			}
			Social.Active = instance;
		}

		public ILocalUser localUser {
			get { return user; }
		}

		public void ReportProgress(string id, double progress, System.Action<bool> callback)
		{
			EnginePlayer.Print("[achievement] " + id + " " + progress.ToString(CultureInfo.InvariantCulture) + "%");
			if (callback != null) {
				callback(true);
			}
		}

		public void ShowAchievementsUI()
		{
			EnginePlayer.Print("[achievements] shown");
		}
	}
}
