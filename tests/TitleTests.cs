// The title's jobs, each run through the host as a player runs it.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class TitleTests
{
	[Fact]
	public void NewPlayerSignsUpNamesThemselfAndGetsTheRanking()
	{
		var phone = new Phone();
		// OK is tapped once with an empty name, then AutoInput fills a name, then OK is tapped
		// again.
		string output = phone.Run("wait 1.5\ntap NameEntry/ButtonPanel/OK\nwait 0.3\nshow NameEntry\ntap AutoInput\nshow Input\n" +
			"tap NameEntry/ButtonPanel/OK\nwait 1\nshow TitleScene\n");

		// An empty name is not taken: the popup stays open. The auto-input fills in a name.
		Assert.Contains("Name \"\"", Phone.Screen(output, "show NameEntry"));
		// The group needs at least one character, so an empty name yields an empty Value and fails
		// the next assertion.
		string name = Regex.Match(Phone.Screen(output, "show Input"), "Name \"(.+)\"").Groups[1].Value;
		Assert.NotEmpty(name);
		// The first player in a fresh store is user "1", and the server keeps the name the popup
		// sent.
		Assert.Equal(name, phone.ServerUser("1").GetProperty("name").GetString());
		// The ranking callback logs a non-null list and result code 0 after sign-up.
		Assert.Contains("OnGetRanking() jsonList != null && result_code: 0", output);
		string title = Phone.Screen(output, "show TitleScene");
		Assert.Contains("UserId \"1\"", title);
		Assert.Contains("Start", title);
	}

	[Fact]
	public void ReturningPlayerIsCheckedAndItsPendingScoreUploaded()
	{
		var phone = new Phone();
		// The first run signs up, so the next run of this phone starts as a returning player with
		// the same data folder and store.
		phone.Run(Phone.NewPlayer);
		// A record whose upload failed in an earlier game is still pending.
		phone.AddPrefs(new Dictionary<string, object> { ["SYSTEM_HIGHSCORE_LOCAL_0_KEY"] = 42, ["SYSTEM_SEND_HISCORE_KEY"] = 1 });

		string output = phone.Run("wait 1.5\nshow TitleScene\n");

		// A returning player is only checked: there is no sign-up and no name popup.
		Assert.Contains("SolbevioServerAPI.StatusCheck()", output);
		Assert.DoesNotContain("SolbevioServerAPI.SignUp()", output);
		Assert.DoesNotContain("NameEntry", output);
		// The pending 42 from slot 0 becomes the server's best for this user.
		Assert.Equal(42, phone.ServerUser("1").GetProperty("best").GetInt32());
		Assert.Equal(0, phone.Pref("SYSTEM_SEND_HISCORE_KEY").GetInt32());
		// The ranking key is stored as the string "1", not a number.
		Assert.Equal("1", phone.Pref("SYSTEM_RANKING_KEY").GetString());
		Assert.Contains("Start", Phone.Screen(output, "show TitleScene"));
	}

	[Fact]
	public void UnknownPlayerIsRefusedAndTheTitleStillOpens()
	{
		var phone = new Phone();
		phone.Run(Phone.NewPlayer);
		// Deleting the store removes the server record while the prefs still hold user id 1.
		File.Delete(phone.Store);

		string output = phone.Run("wait 1.5\nshow TitleScene\n");

		Assert.Contains("[dialog] Error | Unknown user id: 1", output);
		// After the refusal, no ranking is requested, yet the title still opens.
		Assert.DoesNotContain("SolbevioServerAPI.GetRanking()", output);
		Assert.Contains("Start", Phone.Screen(output, "show TitleScene"));
	}

	[Fact]
	public void RankingPopupShowsBothPlayersOfOneStore()
	{
		var first = new Phone();
		// The first player has a pending 30, uploaded during its sign-up.
		first.AddPrefs(new Dictionary<string, object> { ["SYSTEM_HIGHSCORE_LOCAL_0_KEY"] = 30, ["SYSTEM_SEND_HISCORE_KEY"] = 1 });
		first.Run(Phone.NewPlayer);
		// The second phone shares the first one's store but has its own data folder and prefs.
		var second = new Phone(first.Store);
		second.AddPrefs(new Dictionary<string, object>
		{
			["SYSTEM_HIGHSCORE_LOCAL_0_KEY"] = 50, ["SYSTEM_HIGHSCORE_LOCAL_1_KEY"] = 20, ["SYSTEM_SEND_HISCORE_KEY"] = 1,
		});

		// Both players sign up under the same name from NewPlayer.
		string output = second.Run(Phone.NewPlayer + "tap ButtonPanel/Ranking\nwait 0.3\nshow PersonalInfo\nshow NodeList\n" +
			"tap tab_total_off\nwait 0.3\nshow Content\ntap Ranking/Back\nwait 0.3\nshow PopupGroup\n");

		string info = Phone.Screen(output, "show PersonalInfo");
		Assert.Contains("Score \"50\"", info);
		// 50 beats the other player's 30, so this player ranks first.
		Assert.Contains("Rank \"<size=32px>1</size><size=28px>位</size>\"", info);
		Assert.Contains("UserName \"Kenta\"", info);
		// The ten local scores: an empty slot (0) is hidden.
		string local = Phone.Screen(output, "show NodeList");
		Assert.Matches("  0\n    RankBase\n      Rank \"<size=32px>1</size><size=28px>位</size>\"\n    Score \"50\"", local);
		Assert.Contains("Score \"20\"", local);
		// Slot 2 holds 0, so no node with index 2 is drawn.
		Assert.DoesNotContain("  2\n", local);
		// The total list, best first, after the tab switch.
		string total = Phone.Screen(output, "show Content");
		// Both players appear in the total list, ranked 1 and 2 by score.
		Assert.Matches("1</size><size=22px>位</size>\"\n *UserName \"Kenta\"\n *Score \"50\"", total);
		Assert.Matches("2</size><size=22px>位</size>\"\n *UserName \"Kenta\"\n *Score \"30\"", total);
		Assert.Equal("PopupGroup\n", Phone.Screen(output, "show PopupGroup"));
	}

	[Fact]
	public void SettingsKeepTheSoundAndOpenEachPage()
	{
		var phone = new Phone();
		phone.Run(Phone.NewPlayer + "tap Setting\ntap Sound\nwait 0.3\n");
		// One tap on Sound switches it off, saved as 0.
		Assert.Equal(0, phone.Pref("SYSTEM_SOUND_SETTING_TOGGLE_KEY").GetInt32());
		// The review link is changed in the store file, and the Review button must open the
		// changed link, so that link is read from the store.
		File.WriteAllText(phone.Store, File.ReadAllText(phone.Store).Replace("https://games.example/review", "https://games.example/review?from=store"));

		// This second start reads the saved sound setting before Setting is opened.
		string output = phone.Run("wait 1.5\ntap Setting\nwait 0.2\nshow Sound\n" +
			"tap ButtonArea/Help\nwait 0.2\nshow PopupGroup/Help\ntap BaleBlack\nwait 0.2\n" +
			"tap ButtonArea/Contact\nwait 0.2\ntap Contact/ButtonPanel/OK\nwait 1.5\ntap Contact/ButtonPanel/Back\nwait 0.2\n" +
			"tap Policy\nwait 1.2\ntap Review\nwait 1.2\ntap Copy\nwait 1.2\n" +
			"tap Trophy\nwait 0.3\nanswer 1\nwait 0.3\ntap IconArea/Ranking\nwait 0.3\nshow PopupGroup/Ranking\n");

		Assert.Equal("Sound\n  Off\n", Phone.Screen(output, "show Sound"));
		Assert.Equal("Help\n", Phone.Screen(output, "show PopupGroup/Help"));
		// The contact form link carries the user id as its entry id.
		Assert.Contains("[open] https://games.example/inquiry/game/form.php?game_id=YOUR_GAME_ID&entry_id=1&", output);
		Assert.Contains("[open] https://games.example/terms", output);
		Assert.Contains("[open] https://games.example/review?from=store", output);
		Assert.Contains("[open] https://games.example/copyright", output);
		// Trophy asks for sign-in; answering 1 accepts, and the achievements are then shown.
		Assert.Contains("[sign-in]", output);
		Assert.Contains("[achievements] shown", output);
		Assert.Contains("PersonalInfo", Phone.Screen(output, "show PopupGroup/Ranking"));
	}

	[Fact]
	public void LoginIconSignsInAfterARefusalAndSendsTheAchievementsFinishedBefore()
	{
		var phone = new Phone();
		// The first Login is refused with answer 0; one game is then played and left through the
		// pause popup, and Login is tapped again and accepted.
		string output = phone.Run(Phone.NewPlayer + "tap Login\nwait 0.2\nanswer 0\nwait 0.2\nshow IconPanel\nanswer 1\n" +
			Phone.StartGame + "tap GamePanel/Pause\nwait 0.2\ntap Button/Title\nwait 1.5\n" +
			"tap Login\nwait 0.2\nanswer 1\nwait 0.2\nshow TitleScene/Canvas/IconPanel\n");

		Assert.Contains("[dialog] ログイン失敗 | ログインに失敗しました。", output);
		Assert.Contains("Login", Phone.Screen(output, "show IconPanel"));
		// After a successful sign-in the Login icon is gone and only Setting remains.
		Assert.Equal("IconPanel\n  Setting\n", Phone.Screen(output, "show TitleScene/Canvas/IconPanel"));
		// The first play's achievement, finished while logged out, goes out under its id on sign-in.
		Assert.Equal(1, phone.Pref("SYSTEM_ACHIEVEMENT_KEY1").GetInt32());
		// Only the output after the last Login tap is searched, so the achievement must be sent at
		// that sign-in.
		Assert.Contains("[achievement] ACH_PLACEHOLDER_01 100%", output.Substring(output.LastIndexOf("> tap Login")));

		// On the next start, signing in from the settings' Trophy sends them too.
		output = phone.Run("wait 1.5\ntap Setting\ntap Trophy\nwait 0.2\nanswer 1\nwait 0.2\n");
		// Signing in again on a new run resends the finished achievement, here from the settings'
		// Trophy.
		Assert.Contains("[achievement] ACH_PLACEHOLDER_01 100%", output.Substring(output.LastIndexOf("> tap Trophy")));
	}

	[Fact]
	public void BackKeyClosesPopupsThenAsksToQuit()
	{
		var phone = new Phone();
		// The first back key at the title asks to quit and is cancelled with 0; after that, back
		// closes the help, then the settings, then the ranking, and the last quit prompt is
		// accepted with 1.
		string output = phone.Run(Phone.NewPlayer + "key Escape\nwait 0.2\nanswer 0\n" +
			"tap Setting\ntap ButtonArea/Help\nwait 0.2\nkey Escape\nwait 0.2\nshow PopupGroup/Setting/ButtonArea/Sound\n" +
			"key Escape\nwait 0.2\ntap ButtonPanel/Ranking\nwait 0.2\nkey Escape\nwait 0.2\nshow PopupGroup\n" +
			"key Escape\nwait 0.2\nanswer 1\nwait 0.2\nshow TitleScene\n");

		Assert.Contains("[dialog] ゲームを終了しますか ？ |  | 1=OK 0=Cancel", output);
		// Back from help returns to the settings; back from the settings closes them.
		Assert.StartsWith("Sound\n", Phone.Screen(output, "show PopupGroup/Setting/ButtonArea/Sound"));
		Assert.Equal("PopupGroup\n", Phone.Screen(output, "show PopupGroup"));
		// The quit ends the host, so the final show prints nothing after the quit mark.
		Assert.EndsWith("[quit]\n", output);
	}
}
