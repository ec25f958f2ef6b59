// The game's jobs, each run through the host from the title as a player runs it. A hazard hits only
// a player who stays in its lane for 0.15 s while it strikes; crossing a lane takes one frame. The
// mummy strikes the treasure lanes 5 and 6 in its third frame, and seconds pass before it comes back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class GameTests
{
	static readonly string Out = string.Concat(Enumerable.Repeat("tap Left\n", 5));
	static readonly string Home = string.Concat(Enumerable.Repeat("tap Right\n", 4));

	// Steps out to the treasure as soon as the mummy has left the treasure lanes, and waits for the grab.
	static void Grab(Session game)
	{
		game.Until("show miira/miira4", "miira4 a=1");
		game.Do(Out);
		game.Until("show Score/Score1", "score_num1");
	}

	// Stands in the snake's lane until each life left is lost; after the last the game is over and
	// this waits for the result popup.
	internal static void LoseAllLives(Session game, int lives = 3)
	{
		for (int life = lives; life >= 1; life--)
		{
			game.Do("tap Left");
			game.Until("show Lives/life" + life, "life" + life + " a=0.075");
			if (life > 1) game.Until("show Player/chara1", "chara1 a=1");
		}
		game.Until("show PopupGroup/Result/ScorePanel", "HiScoreItem");
	}

	[Fact]
	public void StartPauseHoldsThePlayerThenLeftMovesIt()
	{
		var phone = new Phone();
		string output = phone.Run(Phone.NewPlayer + "tap TitleScene/Canvas/ButtonPanel/Start\nwait 1\ntap Left\ntap Pause\nwait 0.3\n" +
			"show TitleScene\nshow Player/chara2\nshow PopupGroup\nwait 2.5\ntap Left\nwait 0.3\nshow GamePanel/Player/chara2\n");

		Assert.Contains("[host] no active object TitleScene", output);
		Assert.StartsWith("chara2 a=0.075\n", Phone.Screen(output, "show Player/chara2"));
		Assert.Equal("PopupGroup\n", Phone.Screen(output, "show PopupGroup"));
		Assert.StartsWith("chara2 a=1\n", Phone.Screen(output, "show GamePanel/Player/chara2"));
	}

	[Fact]
	public void GrabbedTreasureScoresOneAndEachOfThreeThrowsThreeNoneWhilePaused()
	{
		using (var game = new Session(new Phone()))
		{
			game.Do(Phone.NewPlayer + Phone.StartGame);
			Grab(game);
			game.Do("show Score\n" + Home + "tap GamePanel/Pause\nshow Score/Score1\nwait 2\nshow GamePanel/Score/Score1\ntap Resume");
			game.Until("show Score/Score10", "score_num1");
			game.Do("show GamePanel/Score\nshow Lives");
			string output = game.Close();

			// Leading zeros are hidden, inner ones shown.
			Assert.Equal("Score\n  Score1\n    score_num1\n  Score10\n  Score100\n  Score1000\n", Phone.Screen(output, "show Score"));
			// The throws stand still under the pause popup.
			Assert.Equal(Phone.Screen(output, "show Score/Score1"), Phone.Screen(output, "show GamePanel/Score/Score1"));
			Assert.Equal("Score\n  Score1\n    score_num0\n  Score10\n    score_num1\n  Score100\n  Score1000\n", Phone.Screen(output, "show GamePanel/Score"));
			Assert.DoesNotContain("0.075", Phone.Screen(output, "show Lives"));
		}
	}

	[Fact]
	public void HazardHitTakesALifeAndSendsThePlayerHome()
	{
		using (var game = new Session(new Phone()))
		{
			// The treasure is carried into the snake's lane, and a move tapped during the hit is refused.
			game.Do(Phone.NewPlayer + Phone.StartGame);
			Grab(game);
			game.Do("tap Right\ntap Right\ntap Right");
			game.Until("show Hit/hit1", "hit1 a=1");
			game.Do("tap Right");
			game.Until("show Lives/life3", "life3 a=0.075");
			game.Until("show Death/death1", "death1 a=1");
			game.Until("show Player/chara1", "chara1 a=1");
			game.Do("wait 0.2\nshow Lives\nshow Death/death1");
			// The hazards move on, and the last life still ends the game.
			game.Until("show snake/snake4", "snake4 a=1");
			LoseAllLives(game, 2);
			string output = game.Close();

			Assert.Equal("Lives\n  life1 a=1\n  life2 a=1\n  life3 a=0.075\n", Phone.Screen(output, "show Lives"));
			Assert.Equal("death1 a=0.075\n", Phone.Screen(output, "show Death/death1"));
			Assert.DoesNotContain("[exception]", output);
		}
	}

	[Fact]
	public void TimeStopItemAppearsOnAGrabPastTenPointsAndEnds()
	{
		using (var game = new Session(new Phone()))
		{
			// The debug panel holds the start pause while it is open.
			game.Do(Phone.NewPlayer + "tap TitleScene/Canvas/ButtonPanel/Start\nwait 1\ntap DebugButton\ntap PlusScore\ntap DebugButton\nwait 2.5\n");
			Grab(game);
			game.Until("show TimeStopItem", "TimeStopItem a=1");
			game.Do(Home);
			game.Until("show Score/Score10", "score_num2");
			game.Do("show Score");
			game.Until("show TimeStopItem", "TimeStopItem a=0.15");
			string output = game.Close();

			Assert.Contains("!CoroutineStart", output);
			Assert.Contains("!CoroutineStop", output);
			Assert.Equal("Score\n  Score1\n    score_num0\n  Score10\n    score_num2\n  Score100\n  Score1000\n", Phone.Screen(output, "show Score"));
		}
	}
}

public class MenuTests
{
	[Fact]
	public void PauseComesFromTheButtonTheBackKeyAndTheBackground()
	{
		var phone = new Phone();
		string output = phone.Run(Phone.NewPlayer + Phone.StartGame + "tap GamePanel/Pause\nwait 0.2\nshow PopupGroup/Pause/Button\n" +
			"tap Resume\nwait 0.2\nshow PopupGroup\nkey Escape\nwait 0.2\ntap Button/Help\nwait 0.2\nshow PopupGroup/Help\n" +
			"key Escape\nwait 0.2\ntap Resume\nwait 0.2\nbackground\nforeground\nwait 0.2\nshow PopupGroup/Pause\n" +
			"tap Button/Title\nwait 0.5\nshow TitleScene/Canvas/ButtonPanel\n");

		Assert.Equal("Button\n  Resume\n  Title\n  Help\n", Phone.Screen(output, "show PopupGroup/Pause/Button"));
		Assert.Equal("PopupGroup\n", Phone.Screen(output, "show PopupGroup"));
		Assert.Equal("Help\n", Phone.Screen(output, "show PopupGroup/Help"));
		Assert.StartsWith("Pause\n  Button\n", Phone.Screen(output, "show PopupGroup/Pause"));
		Assert.StartsWith("ButtonPanel\n", Phone.Screen(output, "show TitleScene/Canvas/ButtonPanel"));
	}

	[Fact]
	public void DebugPanelRaisesTheScoreAndTheCounts()
	{
		var phone = new Phone();
		string output = phone.Run(Phone.NewPlayer + Phone.StartGame + "tap DebugButton\nwait 0.2\nshow DebugPanel\n" +
			"tap PlusScore\ntap PlusPlayNum\ntap PlusTreasureNum\nwait 0.2\nshow Panel\nshow Score\ntap DebugButton\nwait 0.2\nshow GamePanel/DebugPanel\n");

		string open = Phone.Screen(output, "show DebugPanel");
		Assert.Contains("PlayNum \"1回\"", open);
		Assert.Contains("TreasureNum \"0回\"", open);
		Assert.Contains("Text \"Close\"", open);
		string raised = Phone.Screen(output, "show Panel");
		Assert.Contains("PlayNum \"2回\"", raised);
		Assert.Contains("TreasureNum \"1回\"", raised);
		Assert.Contains("Score10\n    score_num1", Phone.Screen(output, "show Score"));
		Assert.Equal("DebugPanel\n  DebugButton\n    Text \"Debug\"\n", Phone.Screen(output, "show GamePanel/DebugPanel"));
		Assert.Equal(2, phone.Pref("SYSTEM_PLAY_NUM_KEY").GetInt32());
	}

	[Fact]
	public void BalloonShowsTheRankWhenTheScorePassesAPlayer()
	{
		var other = new Phone();
		other.AddPrefs(new Dictionary<string, object> { ["SYSTEM_HIGHSCORE_LOCAL_0_KEY"] = 5, ["SYSTEM_SEND_HISCORE_KEY"] = 1 });
		other.Run(Phone.NewPlayer);
		var phone = new Phone(other.Store);
		string output = phone.Run(Phone.NewPlayer + Phone.StartGame + "tap DebugButton\ntap PlusScore\nwait 0.3\n" +
			"show GamePanel/BaloonCurrentRanking\ntap DebugButton\nwait 3.5\nshow BaloonCurrentRanking\n");

		Assert.Equal("BaloonCurrentRanking\n", Phone.Screen(output, "show BaloonCurrentRanking"));
		Assert.Contains("Rank \"<size=28px>1</size><size=26px>位</size>\"", Phone.Screen(output, "show GamePanel/BaloonCurrentRanking"));
	}

	[Fact]
	public void RankingBoardDrawsTheLocalBestsAndGoesBackToTheTitle()
	{
		var phone = new Phone();
		phone.AddPrefs(new Dictionary<string, object>
		{
			["SYSTEM_HIGHSCORE_LOCAL_0_KEY"] = 105, ["SYSTEM_HIGHSCORE_LOCAL_1_KEY"] = 1234, ["SYSTEM_HIGHSCORE_LOCAL_2_KEY"] = 7,
			["SYSTEM_HIGHSCORE_LOCAL_4_KEY"] = 50,
		});
		string output = phone.Run("wait 0.3\nshow RankingBoard\ntap TitleButton\nwait 0.5\nshow TitleScene/Canvas/ButtonPanel\n", "ranking");

		// Three places only: 1234 shows as 234; an inner zero shows, a leading one does not.
		Assert.Equal("RankingBoard\n" +
			"  No1\n    100\n      score_num1\n    10\n      score_num0\n    1\n      score_num5\n" +
			"  No2\n    100\n      score_num2\n    10\n      score_num3\n    1\n      score_num4\n" +
			"  No3\n    100\n    10\n    1\n      score_num7\n" +
			"  No4\n    100\n    10\n    1\n" +
			"  No5\n    100\n    10\n      score_num5\n    1\n      score_num0\n",
			Phone.Screen(output, "show RankingBoard"));
		Assert.StartsWith("ButtonPanel\n", Phone.Screen(output, "show TitleScene/Canvas/ButtonPanel"));
	}
}
