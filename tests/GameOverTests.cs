// Game over and the result popup, each run through the host from the title: the player stands in
// the snake's lane until all three lives are lost.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class GameOverTests
{
	/// <summary>
	/// Opens the debug panel, taps PlusScore once and closes it; the assertions below expect a
	/// final score of 10 from this.
	/// </summary>
	const string TenPoints = "tap DebugButton\ntap PlusScore\ntap DebugButton\n";

	/// <summary>
	/// Reads the ten local high-score slots in slot order 0 to 9; each key must already be in
	/// prefs.json, or GetProperty throws.
	/// </summary>
	static int[] LocalTopTen(Phone phone)
	{
		return Enumerable.Range(0, 10).Select(i => phone.Pref("SYSTEM_HIGHSCORE_LOCAL_" + i + "_KEY").GetInt32()).ToArray();
	}

	[Fact]
	public void NewRecordIsUploadedRankedAndShownThenRetried()
	{
		var phone = new Phone();
		using (var game = new Session(phone))
		{
			game.Do(Phone.NewPlayer + Phone.StartGame + TenPoints);
			GameTests.LoseAllLives(game);
			// After game over, shows the result, taps Retry, waits half a second for the new game,
			// then captures the lives and score of that new game.
			game.Do("show ScorePanel\ntap Retry\nwait 0.5\nshow Lives\nshow Score");
			// Closing the input lets the host end after its last command; the returned text holds
			// everything it printed.
			string output = game.Close();

			// Screen reads the last occurrence of the command, so this is the result popup shown
			// before Retry.
			string result = Phone.Screen(output, "show ScorePanel");
			Assert.Contains("Rank \"<size=40px>1</size><size=36px>位</size>\"", result);
			// The red score and the new-score badge appear because 10 beats the empty local best
			// of 0.
			Assert.Contains("ScoreItem\n    Score \"<color=#ff0000ff>10</color>\"\n    BadgeNewScore\n", result);
			Assert.Contains("HiScoreItem\n    Score \"<color=#ff0000ff>10</color>\"", result);
			Assert.Contains("[Solbevio:] SolbevioServerAPI.SendScore()", output);
			// In a fresh store the first sign-up gets id "1", so that record holds the uploaded
			// best.
			Assert.Equal(10, phone.ServerUser("1").GetProperty("best").GetInt32());
			Assert.Equal(new[] { 10, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, LocalTopTen(phone));
			// The pending-upload flag is 0 once the send has succeeded.
			Assert.Equal(0, phone.Pref("SYSTEM_SEND_HISCORE_KEY").GetInt32());
			// Retry starts a new game: full lives, the score back at 0.
			Assert.Equal("Lives\n  life1 a=1\n  life2 a=1\n  life3 a=1\n", Phone.Screen(output, "show Lives"));
			// Only the ones digit shows, as 0; the hidden higher places are leading zeros.
			Assert.Equal("Score\n  Score1\n    score_num0\n  Score10\n  Score100\n  Score1000\n", Phone.Screen(output, "show Score"));
		}
	}

	[Fact]
	public void ScoreBelowTheBestJoinsTheTopTenAboveItsTieAndIsNotSent()
	{
		var phone = new Phone();
		// The best is 30, so 10 is not a new record; 10 already sits in slot 2.
		int[] before = { 30, 20, 10, 5, 5, 4, 3, 2, 1, 1 };
		// Written to prefs.json before the host starts, as an earlier session would have left it.
		phone.AddPrefs(Enumerable.Range(0, 10).ToDictionary(i => "SYSTEM_HIGHSCORE_LOCAL_" + i + "_KEY", i => (object)before[i]));
		using (var game = new Session(phone))
		{
			game.Do(Phone.NewPlayer + Phone.StartGame + TenPoints);
			GameTests.LoseAllLives(game);
			game.Do("show ScorePanel");
			string output = game.Close();

			string result = Phone.Screen(output, "show ScorePanel");
			// No colour markup and no badge here, and the best column still shows 30.
			Assert.Contains("ScoreItem\n    Score \"10\"\n  HiScoreItem\n    Score \"30\"", result);
			Assert.Contains("Rank \"<size=40px>未登録　</size>\"", result);
			// The new 10 joins the list next to the old 10, everything below moves down one slot,
			// and one of the two trailing 1s drops off, so the list stays ten long.
			Assert.Equal(new[] { 30, 20, 10, 10, 5, 5, 4, 3, 2, 1 }, LocalTopTen(phone));
			Assert.DoesNotContain("SolbevioServerAPI.SendScore()", output);
			// Split returns one more piece than there are matches, so this asserts exactly two
			// ranking requests in the whole run.
			Assert.Equal(2, output.Split("SolbevioServerAPI.GetRanking()").Length - 1);
		}
	}

}

public class ResultTests
{
	[Fact]
	public void ResultSharesShowsTheRankingAndGoesToTheTitle()
	{
		var phone = new Phone();
		using (var game = new Session(phone))
		{
			game.Do(Phone.NewPlayer + Phone.StartGame);
			GameTests.LoseAllLives(game);
			// Each share tap is followed by a wait; BaleWhite closes the ranking popup, so the
			// result buttons can be shown again before Title returns to the title.
			game.Do("tap Twitter\nwait 1.2\ntap LINE\nwait 1.2\ntap ButtonPanel/Ranking\nwait 0.7\nshow PopupGroup/Ranking/RankingRoot/PersonalInfo\n" +
				"tap BaleWhite\nwait 0.2\nshow PopupGroup/Result/ButtonPanel\ntap Title\nwait 0.5\nshow TitleScene/Canvas/ButtonPanel");
			string output = game.Close();

			// The share with the screenshot: the message after the title bracket, the URL, the tags and the image.
			string share = output.Split('\n').Single(line => line.StartsWith("[share] 【"));
			Assert.Contains("】スコア0点取ったよ！すごい？ | https://games.example/product/hunter | tags: ゲームスタジオ,", share);
			// Takes the text after the first image marker as the screenshot path.
			string image = share.Substring(share.IndexOf(" | image: ") + " | image: ".Length);
			// The screenshot is written into this phone's own data folder and must exist as a
			// file.
			Assert.Equal(phone.DataDir, Path.GetDirectoryName(image));
			Assert.True(File.Exists(image));
			Assert.Contains("[share] スコア0点取ったよ！エッヘン！！ | https://games.example/product/hunter", output);
			// Sharing is an achievement, kept as finished.
			Assert.Equal(1, phone.Pref("SYSTEM_ACHIEVEMENT_KEY15").GetInt32());
			Assert.Contains("UserName \"Kenta\"", Phone.Screen(output, "show PopupGroup/Ranking/RankingRoot/PersonalInfo"));
			// StartsWith fixes the order of the first three result buttons.
			Assert.StartsWith("ButtonPanel\n  Ranking\n  Title\n  Retry\n", Phone.Screen(output, "show PopupGroup/Result/ButtonPanel"));
			Assert.StartsWith("ButtonPanel\n", Phone.Screen(output, "show TitleScene/Canvas/ButtonPanel"));
		}
	}

	[Fact]
	public void OfflineShowsTheErrorsAndStillReachesTheResult()
	{
		// Offline must be set before the Session starts, because Session passes it to the host as
		// an environment variable at launch.
		var phone = new Phone { Offline = true };
		using (var game = new Session(phone))
		{
			// No sign-up commands here: the title is shown and the game started even though
			// sign-up fails.
			game.Do("wait 1.5\nshow TitleScene/Canvas/ButtonPanel\n" + Phone.StartGame);
			GameTests.LoseAllLives(game);
			string output = game.Close();

			Assert.StartsWith("ButtonPanel\n  Start\n", Phone.Screen(output, "show TitleScene/Canvas/ButtonPanel"));
			// Sign-up fails at the title and again at game over; each failure is a dialog.
			Assert.Equal(2, output.Split("[dialog] Error | Network error").Length - 1);
			Assert.Contains("Rank \"<size=40px>未登録　</size>\"", output);
		}
	}
}
