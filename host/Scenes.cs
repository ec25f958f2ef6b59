// The scenes: the object trees of "title" and "treasure" (the names Application.LoadLevel uses) and
// of "ranking" (RankingManager's legacy board). Blank placeholder objects with every name, tag,
// component, inspector field and button target that the scripts look up or call, and a
// CanvasRenderer where the scripts set colours. Program.cs registers them with EnginePlayer.
using System;
using System.Reflection;
using Garvevik;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Scenes
{
	/// <summary>
	/// Objects given this component are ones whose scripts set a colour or an alpha.
	/// </summary>
	static readonly Type Drawn = typeof(CanvasRenderer);

	/// <summary>
	/// Maps each scene name to its builder; Program loads one of them by name.
	/// </summary>
	public static void Register()
	{
		EnginePlayer.Scenes["title"] = Title;
		EnginePlayer.Scenes["treasure"] = Treasure;
		EnginePlayer.Scenes["ranking"] = Ranking;
	}

	// ---------------------------------------------------------------- builders

	static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		// Each listed component type is added at creation. With worldPositionStays false, the
		// child keeps its local transform as created.
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	// Children named prefix + first .. prefix + (first + count - 1).
	static GameObject[] Row(GameObject parent, string prefix, int first, int count, params Type[] components)
	{
		var row = new GameObject[count];
		// For example, prefix "hit", first 1 and count 5 give hit1 to hit5; prefix "score_num",
		// first 0 and count 10 give score_num0 to score_num9.
		for (int i = 0; i < count; i++) row[i] = Obj(prefix + (first + i), parent, components);
		return row;
	}

	// Named children, each with one component.
	static void Children(GameObject parent, Type component, params string[] names)
	{
		foreach (string name in names) Obj(name, parent, component);
	}

	static Text Txt(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	// A UI.Button wired as in the inspector.
	static GameObject OnClick(string name, GameObject parent, UnityAction action)
	{
		GameObject go = Obj(name, parent, typeof(Button));
		// The action is added as a listener to the Button's onClick event.
		go.GetComponent<Button>().onClick.AddListener(action);
		return go;
	}

	/// <summary>
	/// The transform is cast to RectTransform, so every caller lists typeof(RectTransform) (or uses
	/// Text) when creating the object; otherwise the cast throws.
	/// </summary>
	static void Size(GameObject go, float width, float height)
	{
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
	}

	// For private [SerializeField] fields.
	static void SetField(object target, string field, object value)
	{
		// Only fields declared on the runtime type itself are found. A misspelt name makes
		// GetField return null and the call throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// ---------------------------------------------------------------- in every game scene

	// GameData, SoundManager and SolbevioLoginAchievement keep the first copy across scenes and
	// destroy later ones; the framework objects live per scene.
	static void Managers()
	{
		// Each manager is a scene root. SoundManager gets an AppSoundVolume when it is created.
		Obj("GameData", null, typeof(GameData));
		Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>().volume = new AppSoundVolume();
		Obj("SolbevioLoginAchievement", null, typeof(SolbevioLoginAchievement));
		Obj("SolbevioServerAPI", null, typeof(SolbevioServerAPI));
		Obj("GarvevikSystem", null, typeof(GarvevikSystem));
		Obj("MuteModeListener", null, typeof(MuteModeListener));
	}

	static void LoadingIndicator()
	{
		GameObject indicator = Obj("Indicator", null, typeof(Indicator));
		// The child is named "Loading", as Indicator looks it up, and it starts hidden.
		Obj("Loading", indicator).SetActive(false);
	}

	// Laid out inactive: PopupManager.InitPopupError turns it on once to awake it.
	static GameObject PopupError()
	{
		GameObject popup = Obj("PopupError", null, typeof(PopupErrorController));
		// The child names match the ones PopupErrorController looks up: Title, Sentence,
		// ButtonSetOK and ButtonSetOKCancel. The OK set has one button and the OK-Cancel set has
		// two.
		Txt("Title", popup);
		Txt("Sentence", popup);
		LabelButtons(Obj("ButtonSetOK", popup), "Button1");
		LabelButtons(Obj("ButtonSetOKCancel", popup), "Button1", "Button2");
		popup.SetActive(false);
		return popup;
	}

	static void LabelButtons(GameObject set, params string[] names)
	{
		foreach (string name in names)
		{
			// Each button has a Label text and the two bases, named as ButtonTextLabelSet's base
			// lookup expects.
			GameObject button = Obj(name, set, typeof(ButtonTextLabelSet));
			Txt("Label", button);
			Obj("BasePositive", button);
			Obj("BaseNegative", button);
		}
	}

	// ---------------------------------------------------------------- popups

	// The scene's popups under one PopupGroupController, then the two bales.
	static GameObject PopupGroup(params Action<GameObject>[] popups)
	{
		// Popups are added in argument order, then the bales. Lookup is by child name, so the
		// order does not matter; the names must match PopupGroupController's lists.
		GameObject group = Obj("PopupGroup", null, typeof(PopupGroupController));
		foreach (Action<GameObject> popup in popups) popup(group);
		Obj("BaleBlack", group, typeof(PopupBaleController));
		Obj("BaleWhite", group, typeof(PopupBaleController));
		return group;
	}

	static void PopupContact(GameObject group)
	{
		// Back and OK sit under "ButtonPanel", as PopupContactController searches for them.
		Children(Obj("ButtonPanel", Obj("Contact", group, typeof(PopupContactController))), typeof(ButtonNormalSet), "Back", "OK");
	}

	static void PopupHelp(GameObject group)
	{
		Obj("Help", group);
	}

	static void PopupSetting(GameObject group)
	{
		GameObject popup = Obj("Setting", group, typeof(PopupSettingController));
		GameObject area = Obj("ButtonArea", popup);
		// The toggle's "On" and "Off" children are the ones ButtonToggleSet shows and hides.
		GameObject sound = Obj("Sound", area, typeof(ButtonToggleSet));
		Obj("On", sound);
		Obj("Off", sound);
		Children(area, typeof(ButtonNormalSet), "Policy", "Contact", "Review", "Copy", "Help", "Trophy");
		Children(Obj("IconArea", popup), typeof(ButtonIconSet), "Ranking");
	}

	static void PopupPause(GameObject group)
	{
		Children(Obj("Button", Obj("Pause", group, typeof(PopupPauseController))), typeof(ButtonNormalSet), "Resume", "Title", "Help");
	}

	static void PopupResult(GameObject group)
	{
		GameObject popup = Obj("Result", group, typeof(PopupResultController));
		GameObject scores = Obj("ScorePanel", popup);
		Txt("Rank", Obj("TotalRankItem", scores));
		GameObject score = Obj("ScoreItem", scores);
		Txt("Score", score);
		Obj("BadgeNewScore", score);
		Txt("Score", Obj("HiScoreItem", scores));
		Children(Obj("ButtonPanel", popup), typeof(ButtonNormalSet), "Ranking", "Title", "Retry");
		Children(Obj("IconPanel", popup), typeof(ButtonIconSet), "Twitter", "LINE");
	}

	static void PopupRanking(GameObject group)
	{
		GameObject popup = Obj("Ranking", group, typeof(PopupRankingController));
		GameObject root = Obj("RankingRoot", popup);
		GameObject info = Obj("PersonalInfo", root);
		Txt("Score", Obj("HiScore", info));
		Txt("Rank", Obj("Ranking", info));
		Txt("UserName", info);

		GameObject ranking = Obj("Ranking", root);
		GameObject tabs = Obj("Tabs", ranking);
		Obj("tab_self_off", tabs);	// hit areas, found by name
		Obj("tab_total_off", tabs);
		GameObject pages = Obj("TabPages", ranking);
		GameObject nodes = Obj("NodeList", Obj("Self", pages));
		// Ten node objects named "0" to "9", each with a Rank text under RankBase and a Score
		// text.
		for (int i = 0; i < 10; i++)
		{
			GameObject node = Obj(i.ToString(), nodes);
			Txt("Rank", Obj("RankBase", node));
			Txt("Score", node);
		}
		// The private edit_prefab field of ScrollController is set by reflection to the transform
		// of the detached ranking row.
		GameObject content = Obj("Content", Obj("ScrollView", Obj("Total", pages)), typeof(RectTransform), typeof(ScrollController));
		SetField(content.GetComponent<ScrollController>(), "edit_prefab", RankingRow().transform);

		Obj("Back", popup, typeof(ButtonNormalSet));
	}

	// A row of the overall ranking, kept out of the scene as the prefab ScrollController copies.
	// Its name text is "UserName": "Name" belongs to the name entry alone.
	static GameObject RankingRow()
	{
		GameObject row = Obj("RankingNode", null, typeof(RectTransform), typeof(RankingNodeController));
		var node = row.GetComponent<RankingNodeController>();
		SetField(node, "edit_textRank", Txt("Rank", row));
		SetField(node, "edit_textName", Txt("UserName", row));
		SetField(node, "edit_textScore", Txt("Score", row));
		return EnginePlayer.MakePrefab(row);
	}

	// PopupManager finds "Input" and "Name" by bare name.
	static void PopupNameEntry(GameObject group)
	{
		GameObject popup = Obj("NameEntry", group, typeof(PopupNameEntryController));
		Children(Obj("ButtonPanel", popup), typeof(ButtonNormalSet), "AutoInput", "OK");
		GameObject input = Obj("Input", popup, typeof(InputField));
		// The field's textComponent is the Text named "Name" under "Input".
		input.GetComponent<InputField>().textComponent = Txt("Name", input);
	}

	// ---------------------------------------------------------------- title

	static void Title()
	{
		Managers();

		// TitleController and PopupManager share one root object.
		GameObject scene = Obj("TitleScene", null, typeof(TitleController), typeof(PopupManager));
		var title = scene.GetComponent<TitleController>();
		GameObject canvas = Obj("Canvas", scene, typeof(BgScale));
		// Background sized 640 by 1136.
		Size(Obj("bg", canvas, typeof(RectTransform), Drawn), 640, 1136);
		Obj("Logo", canvas, typeof(ActRotatorExample), Drawn);
		Children(Obj("IconPanel", canvas), typeof(ButtonIconSet), "Setting", "Login");
		Children(Obj("ButtonPanel", canvas), typeof(ButtonNormalSet), "Start", "Ranking");
		title.AppVersion = Txt("AppVersion", canvas);
		title.CFwVersion = Txt("CFwVersion", canvas);
		title.OmotenashiSDKVersion = Txt("OmotenashiSDKVersion", canvas);
		// A version TextAsset of two comma-separated fields.
		title.VersionText = new TextAsset("1.0.0,1.0.0");
		title.UserIdText = Txt("UserId", canvas);
		Obj("UserNameInput", canvas, typeof(UserNameInput));
		Obj("DebugConsole", canvas, typeof(Text), typeof(DebugConsole));
		GameObject debug = Obj("DebugButton", canvas, typeof(DebugButton));
		// The init button sits under DebugButton and calls that object's InitLocalData.
		OnClick("DebugInitButton", debug, debug.GetComponent<DebugButton>().InitLocalData);

		var popups = scene.GetComponent<PopupManager>();
		// The title has Contact, Help, Setting, Ranking and NameEntry, but no Pause or Result, so
		// GetPopup returns null for those two types here.
		popups.edit_goPopupGroup = PopupGroup(PopupContact, PopupHelp, PopupSetting, PopupRanking, PopupNameEntry);
		popups.edit_goPopupError = PopupError();
		// The test object shares PopupManager's error popup and is set for the one-button OK set,
		// labelled "OK" with a positive base.
		var test = Obj("testImplPopupError", null, typeof(testImplPopupError)).GetComponent<testImplPopupError>();
		test.edit_strTitle = "Error";
		test.edit_strSentence = "Test";
		test.edit_typeButtonSet = PopupErrorController.E_BTN_SET_TYPE.OK;
		test.edit_strBtnLabelTbl = new[] { "OK" };
		test.edit_typeBtnBaseTbl = new[] { ButtonTextLabelSet.E_BASE_TYPE.POSITIVE };
		test.edit_goPopupError = popups.edit_goPopupError;

		// The loading indicator is built last in the title scene.
		LoadingIndicator();
	}

	// ---------------------------------------------------------------- treasure (the game)

	static void Treasure()
	{
		Managers();

		// GameManager and PopupManager live on the camera, which is tagged "MainCamera".
		GameObject camera = Obj("MainCamera", null, typeof(Camera), typeof(GameManager), typeof(PopupManager));
		camera.tag = "MainCamera";
		var game = camera.GetComponent<GameManager>();
		GameObject panel = Obj("GamePanel", null);

		GameObject player = Player(panel);
		game.edit_goPlayer = player;
		// In GameManager's ENEMY_TYPE order: SNAKE, GIROTINE, ROCK, MIIRA.
		game.edit_goEnemies = new[]
		{
			Hazard(panel, "snake", 4, false), Hazard(panel, "girotine", 4, false),
			Hazard(panel, "rock", 5, true), Hazard(panel, "miira", 4, true),
		};
		GameObject item = Obj("TimeStopItem", panel, typeof(TimeStopItem), Drawn);
		Obj("TimeStopItem_effect", item, Drawn);
		Obj("time_is_stop", item, Drawn);
		game.edit_TimeStopItem = item;
		// Gives hit1 to hit5 and death1 to death5; lives get life1 to life3.
		game.edit_goHit = Row(Obj("Hit", panel), "hit", 1, 5, Drawn);
		game.edit_goDeath = Row(Obj("Death", panel), "death", 1, 5, Drawn);
		game.edit_goLives = Row(Obj("Lives", panel), "life", 1, 3, Drawn);
		// Hit and death sprites show only when the player is hit: they start dimmed, as ObjectOff leaves them.
		foreach (GameObject[] sprites in new[] { game.edit_goHit, game.edit_goDeath })
		{
			foreach (GameObject sprite in sprites) sprite.GetComponent<CanvasRenderer>().SetAlpha(GameManager.ALPHA_INACTIVE);
		}

		// GameManager finds each place by its tag.
		GameObject score = Obj("Score", panel);
		// Four digit places, each tagged with its own name and holding score_num0 to score_num9.
		foreach (string place in new[] { "Score1", "Score10", "Score100", "Score1000" })
		{
			GameObject digits = Obj(place, score);
			digits.tag = place;
			Row(digits, "score_num", 0, 10);
		}
		game.edit_goScore = score;

		var control = player.GetComponent<PlayerControl>();
		// The chained assignment hands the same Left and Right objects to both GameManager and
		// PlayerControl.
		game.edit_goLeftButton = control.edit_goButtonLeft = Obj("Left", panel, typeof(ButtonGamePlay));
		game.edit_goRightButton = control.edit_goButtonRight = Obj("Right", panel, typeof(ButtonGamePlay));
		game.edit_goPauseButton = Obj("Pause", panel, typeof(ButtonPause));

		// The current-rank balloon keeps its size: game_screen (640 wide) is wider than it.
		GameObject balloon = Obj("BaloonCurrentRanking", panel, typeof(RectTransform), typeof(BaloonCurrentRanking), typeof(EtoEBalloon));
		// Balloon sized 240 by 80, beside a game_screen of 640 by 1136. The current_ranking child
		// starts inactive.
		Size(balloon, 240, 80);
		GameObject current = Obj("current_ranking", balloon, Drawn);
		Txt("Rank", current);
		current.SetActive(false);
		GameObject screen = Obj("game_screen", panel, typeof(RectTransform));
		Size(screen, 640, 1136);

		GameObject watch = Obj("Watch", panel, typeof(Watch));
		// Six WatchNumber groups, h10 to s1, each with num0 to num9.
		foreach (string digit in new[] { "h10", "h1", "m10", "m1", "s10", "s1" }) Row(Obj(digit, watch, typeof(WatchNumber)), "num", 0, 10);

		game.debugPanel = DebugPanel(panel);

		var popups = camera.GetComponent<PopupManager>();
		// PopupManager gets the same pause button object that GameManager holds.
		popups.edit_goPauseButton = game.edit_goPauseButton;
		// The game has Help, Pause, Result, Ranking and NameEntry, but no Contact or Setting.
		popups.edit_goPopupGroup = PopupGroup(PopupHelp, PopupPause, PopupResult, PopupRanking, PopupNameEntry);
		popups.edit_goPopupError = PopupError();

		LoadingIndicator();
	}

	static GameObject Player(GameObject parent)
	{
		GameObject player = Obj("Player", parent, typeof(PlayerControl));
		// chara1 has arm1, arm2, bag1 and bag2. chara2 to chara4 each hold a charaN_bag child, and
		// chara5 holds arm0 to arm3.
		GameObject chara1 = Obj("chara1", player, Drawn);
		Children(chara1, Drawn, "arm1", "arm2", "bag1", "bag2");
		for (int i = 2; i <= 4; i++) Obj("chara" + i + "_bag", Obj("chara" + i, player, Drawn), Drawn);
		Row(Obj("chara5", player, Drawn), "arm", 0, 4, Drawn);
		return player;
	}

	// GimmickControl picks its behaviour by the object's name; the frames are name1..nameN.
	static GameObject Hazard(GameObject parent, string name, int frames, bool empty)
	{
		// For example, rock with 5 frames and empty true gives rock1 to rock5 plus rock_empty.
		GameObject hazard = Obj(name, parent, typeof(GimmickControl), typeof(ShadowCreator));
		Row(hazard, name, 1, frames, Drawn);
		if (empty) Obj(name + "_empty", hazard, Drawn);
		return hazard;
	}

	static GameObject DebugPanel(GameObject parent)
	{
		// The menu starts inactive; the "DebugButton" child calls SwitchDebugMenu and shows the
		// label "Debug". The three menu buttons add fixed amounts of 10, 1 and 1.
		GameObject debug = Obj("DebugPanel", parent, typeof(DebugManager));
		var manager = debug.GetComponent<DebugManager>();
		GameObject menu = Obj("Panel", debug);
		manager.playNum = Txt("PlayNum", menu);
		manager.treasureNum = Txt("TreasureNum", menu);
		OnClick("PlusScore", menu, () => manager.PlusScore(10));
		OnClick("PlusPlayNum", menu, () => manager.PlusPlayNum(1));
		OnClick("PlusTreasureNum", menu, () => manager.PlusTreasureNum(1));
		menu.SetActive(false);
		Txt("Text", OnClick("DebugButton", debug, manager.SwitchDebugMenu), "Debug");
		return debug;
	}

	// ---------------------------------------------------------------- ranking (legacy board)

	static void Ranking()
	{
		// The legacy board builds no managers or popups, only the camera, the board and a
		// ButtonPush.
		Obj("MainCamera", null, typeof(Camera)).tag = "MainCamera";
		GameObject board = Obj("RankingBoard", null, typeof(RankingManager));
		for (int no = 1; no <= 5; no++)
		{
			// Rows No1 to No5, each with places 100, 10 and 1 holding score_num0 to score_num9.
			GameObject row = Obj("No" + no, board);
			foreach (string place in new[] { "100", "10", "1" }) Row(Obj(place, row), "score_num", 0, 10);
		}
		Obj("TitleButton", null, typeof(ButtonPush));
	}
}
