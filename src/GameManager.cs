/*
 * Runs one play session of a score game and then the result flow. Start caches the player, the
 * enemy GimmickControl components, the time stop item, the score digit objects, the life sprites
 * and the buttons. It then holds a three-second system pause before it enables input. Each frame,
 * Update runs either UpdateNormal, which handles the item, the hit timers that lead to deathJudge,
 * and scoring, or UpdateDamaged, which plays the hit and corpse animation and then resumes play or
 * calls GameOver. GameOver merges the score into a ten-entry local ranking and starts
 * _StartResult. That coroutine waits on flags set by the server callbacks before it opens the
 * result popup.
 */
using UnityEngine;
using System.Collections;
using Garvevik;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class GameManager : SolbevioScene
{
	/// <summary>
	/// Upper bound for Score in AddScore, and the largest value the four digit positions in
	/// strGameScoreRankTagName can show.
	/// </summary>
	private const int SCORE_MAX = 9999;
	#region enumerates, public members
	private delegate void DelegateInitPopup(Transform trPopup);
	/// <summary>
	/// Ordinals index controllEnemies, and MAX sizes that array, so edit_goEnemies must list its
	/// objects in this order and hold at most MAX entries.
	/// </summary>
	private enum ENEMY_TYPE
	{
		SNAKE,
		GIROTINE,
		ROCK,
		MIIRA,		
		MAX,
	}
	/// <summary>
	/// The shown code compares controllPlayer.state with plain integers 2 to 6 rather than with
	/// these members.
	/// </summary>
	public enum PLAYER_STATE
	{		
		_0,_1,_2,_3,_4,_5,_6, 
		MAX,
	}
	// For original game panel
	public GameObject edit_goPlayer;
	/// <summary>
	/// InitEnemies copies these into controllEnemies by index, so position i must match ENEMY_TYPE
	/// value i.
	/// </summary>
	public GameObject[] edit_goEnemies;
	/// <summary>
	/// Indexed by FixHitIndex(player state), so state 2 uses index 0; SetHitColor clamps indexes
	/// past the end to the last entry.
	/// </summary>
	public GameObject[] edit_goHit;
	/// <summary>
	/// Indexed like edit_goHit; SetCorpseColor clamps indexes past the end to the last entry.
	/// </summary>
	public GameObject[] edit_goDeath;
	public GameObject edit_TimeStopItem;
	public GameObject edit_goPauseButton;
	public GameObject edit_goLeftButton;
	public GameObject edit_goRightButton;

	#endregion

	#region debug variables
	public GameObject debugPanel;
	#endregion

	#region Game management
	// Score (InGame)
	private struct ScoreNumber
	{
		public GameObject goScore;
		/// <summary>
		/// One entry per digit position, in strGameScoreRankTagName order, so index 0 is the ones
		/// digit.
		/// </summary>
		public ScoreNumberRank[] ranks;
	}
	private struct ScoreNumberRank
	{
		public GameObject goRank;
		/// <summary>
		/// Ten children, where index n is the object that shows digit n.
		/// </summary>
		public GameObject[] goFigures;
	}
	/// <summary>
	/// A struct field, so InitScore and UpdateScore write into its ranks array in place.
	/// </summary>
	private ScoreNumber controllerGameScore;
	public GameObject edit_goScore;

	// Game status
	private bool HighScoreFlag = false;
	/// <summary>
	/// True while _StartPause holds the opening three-second wait and any user pause that follows
	/// it.
	/// </summary>
	public bool systemPause = false;
	// Active flag
	private GimmickControl[] controllEnemies;
	private TimeStopItem controllTimeStopItem;
	private ButtonPause controllBtnPause;
	private ButtonGamePlay controllBtnRight;
	private ButtonGamePlay controllBtnLeft;
	private Indicator indicator;
	#endregion

	#region Hit,Death judgement wait Timer
	/// <summary>
	/// Each timer counts time while the player and its paired enemy are both in their hit states;
	/// above 0.15 s it calls deathJudge and starts again from zero.
	/// </summary>
	private float state2_death_judge_wait_t = 0.0f;
	private float state3_death_judge_wait_t = 0.0f;
	private float state4_death_judge_wait_t = 0.0f;
	private float state5_death_judge_wait_t = 0.0f;
	#endregion

	#region player status
	/// <summary>
	/// Visibility is toggled through the CanvasRenderer alpha (set_color), not through SetActive;
	/// the inactive value leaves a faint trace.
	/// </summary>
	public static float ALPHA_ACTIVE = 1f;
	public static float ALPHA_INACTIVE = 0.075f;
	public PlayerControl controllPlayer { get; set; }
	public GameObject[] edit_goLives;	// has three life-sprites
	/// <summary>
	/// Update uses this to choose UpdateDamaged (true) or UpdateNormal (false); deathJudge sets it,
	/// and UpdateDamaged clears it.
	/// </summary>
	public bool damageFlag = false;
	/// <summary>
	/// Seconds since the last hit; only UpdateDamaged reads and resets it.
	/// </summary>
	private float t = 0f;
	/// <summary>
	/// Frame counter for blinking, shared by the damage blink and the enemy blink; each wraps to 0
	/// after 2 × BLINK_TIME frames.
	/// </summary>
	private int count = 0;
	private int flash_count = 0; // enemy flash count to indicate the escape from time_stop_item
	/// <summary>
	/// Score threshold copied from the time stop item; the item can reappear once Score reaches it.
	/// </summary>
	private int TimeStopRate;
	/// <summary>
	/// Seconds spent without scoring; any point resets it.
	/// </summary>
	private float noPtTimeCount = 0f;
	[SerializeField]
	private int TimeStopScoreCount = 0;
	[SerializeField]
	private bool isTimeStopGot = false;
	/// <summary>
	/// Set last in Start, so Update does nothing before initialisation finishes.
	/// </summary>
	private bool isInit = false;
	/// <summary>
	/// Local top ten, best first; GameOver keeps it in descending order.
	/// </summary>
	private int[] highScore = new int[10];
	/// <summary>
	/// Starts at 3; deathJudge lowers it on each hit, and UpdateDamaged sets it to -1 at game over,
	/// which stops Update.
	/// </summary>
	private int Life = 3;
	/// <summary>
	/// After a hit, the first 1.5 s blink the hit sprite, the time up to 2.5 s shows the corpse,
	/// and after that play resumes or ends.
	/// </summary>
	private readonly float DAMAGETIME = 1.5f;
	private readonly float CORPSETIME = 2.5f;
	/// <summary>
	/// Counted in frames, not seconds, so the blink speed follows the frame rate: at 60 fps one
	/// half-cycle lasts about 1/6 s.
	/// </summary>
	private readonly int BLINK_TIME = 10;

	// score to share
	public bool sendScore;

	// Confirm API
	private bool bNetworkError = false;
	/// <summary>
	/// These flags are polled by _StartResult and set by the matching server callbacks; each wait
	/// ends only when its flag flips.
	/// </summary>
	private bool bSendName;
	private bool bSendNameError;
	private bool bSendScore;
	private bool bGetRanking;
	#endregion

	/// <summary>
	/// SceneID is assigned before base.Awake runs. The banner handle is kept in promise so
	/// OnDestroy can remove it.
	/// </summary>
	public override void Awake()
	{
		SceneID = SCENE_ID.TREASURE;

		base.Awake();

		promise[0] = OmotePlugin.ShowAdAutoSize("BANNER", "TOP", 3, 1);
		// インジケータ
		indicator = GameObject.Find("Indicator").GetComponent<Indicator>();
	}
	/// <summary>
	/// One slot, holding the banner started in Awake.
	/// </summary>
	public AdViewPromise[] promise = new AdViewPromise[1];

	/// <summary>
	/// Removes the banner, if one was created, and stops sound effects when the scene object goes
	/// away.
	/// </summary>
	private void OnDestroy()
	{
		if (promise[0] != null)
		{
			promise[0].Remove();
		}
		SoundManager.Instance.StopSE();
	}
	/// <summary>
	/// Opens the pause popup when the app is paused during play, but not after game over.
	/// </summary>
	public override void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (!controllPlayer.isGameOver)
			{
				popupMan.OpenPopupPause();
			}
		}
		base.OnApplicationPause(pause);
	}
	/// <summary>
	/// Regaining focus reapplies the device's orientation setting; losing focus during play opens
	/// the pause popup.
	/// </summary>
	public override void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			AndroidScreenAutoRotation.SetScreenOrientationUsingDeviceSetting();
		}
		else
		{
			if (!controllPlayer.isGameOver)
			{
				popupMan.OpenPopupPause();
			}
		}
	}
	void PostLine(string msg)
	{
		Garvevik.SNSShare.GetInstance().LineShare(msg, string.Empty);
	}
	/// <summary>
	/// Caches the PlayerControl; the rest of the class uses controllPlayer without null checks.
	/// </summary>
	void InitPlayer()
	{
		// Player instantiate for processing instance
		if (edit_goPlayer == null)
		{
			return;
		}
		controllPlayer = edit_goPlayer.GetComponent<PlayerControl>();
		if (controllPlayer == null)
		{
			return;
		}
	}
	/// <summary>
	/// Entries whose object is missing stay null in controllEnemies.
	/// </summary>
	void InitEnemies()
	{
		// Enemies instantiate for processing instance
		controllEnemies = new GimmickControl[(int)ENEMY_TYPE.MAX];
		for (uint i = 0; i < edit_goEnemies.Length; i++)
		{
			if (edit_goEnemies[i] == null)
			{
				continue;
			}
			controllEnemies[i] = edit_goEnemies[i].GetComponent<GimmickControl>();
		}
	}
	void InitTimeStopItem()
	{
		// TimeStopItem activate
		if (edit_TimeStopItem == null)
		{
			return;
		}
		controllTimeStopItem = edit_TimeStopItem.GetComponent<TimeStopItem>();
	}
	/// <summary>
	/// Scene tags for the digit positions, ones first; UpdateScore's sim array uses the same index
	/// order.
	/// </summary>
	private readonly string[] strGameScoreRankTagName = { "Score1", "Score10", "Score100", "Score1000" };
	/// <summary>
	/// Finds each digit position by tag and its children "score_num0" to "score_num9", then sets
	/// Score to 0 and draws it. UpdateScore writes to controllTimeStopItem, so InitTimeStopItem
	/// must run first.
	/// </summary>
	void InitScore()
	{
		// Score instantiate for processing instance
		if (edit_goScore == null)
		{
			return;
		}
		controllerGameScore.ranks = new ScoreNumberRank[strGameScoreRankTagName.Length];
		for (uint i = 0; i < controllerGameScore.ranks.Length; i++)
		{
			var scoreRank = GameObject.FindWithTag(strGameScoreRankTagName[i]).gameObject;
			if (scoreRank == null)
			{
				continue;
			}
			controllerGameScore.ranks[i].goRank = scoreRank;
			controllerGameScore.ranks[i].goFigures = new GameObject[10];
			// Runs ten times, the size given to goFigures just above.
			for (uint j = 0; j < controllerGameScore.ranks[0].goFigures.Length; j++)
			{
				var numberRank = controllerGameScore.ranks[i].goRank.transform.FindChild("score_num" + j).gameObject;
				if (numberRank == null)
				{
					continue;
				}
				controllerGameScore.ranks[i].goFigures[j] = numberRank;
			}
		}
		Score = 0;
		UpdateScore();
	}
	/// <summary>
	/// Resets Life to 3 and makes every life sprite fully opaque.
	/// </summary>
	void InitLife()
	{
		Life = 3;
		for (int i = 0; i < edit_goLives.Length; i++)
		{
			set_color(edit_goLives[i], ALPHA_ACTIVE);
		}
	}
	/// <summary>
	/// Copies the ten persisted local ranking slots into highScore, in order.
	/// </summary>
	void InitLocalRanking()
	{
		for (int i = 0; i < highScore.Length; i++)
		{
			switch (i)
			{
				case 0: highScore[i] = (int)SolbevioLocalData.high_score_local_0; break;
				case 1: highScore[i] = (int)SolbevioLocalData.high_score_local_1; break;
				case 2: highScore[i] = (int)SolbevioLocalData.high_score_local_2; break;
				case 3: highScore[i] = (int)SolbevioLocalData.high_score_local_3; break;
				case 4: highScore[i] = (int)SolbevioLocalData.high_score_local_4; break;
				case 5: highScore[i] = (int)SolbevioLocalData.high_score_local_5; break;
				case 6: highScore[i] = (int)SolbevioLocalData.high_score_local_6; break;
				case 7: highScore[i] = (int)SolbevioLocalData.high_score_local_7; break;
				case 8: highScore[i] = (int)SolbevioLocalData.high_score_local_8; break;
				case 9: highScore[i] = (int)SolbevioLocalData.high_score_local_9; break;
			}
		}
	}

	/// <summary>
	/// Each button gets a back reference to this manager. Left and right start with input off, and
	/// enableButton turns them on after the opening pause.
	/// </summary>
	void InitButton()
	{
		if (edit_goRightButton != null)
		{
			controllBtnRight = edit_goRightButton.GetComponent<ButtonGamePlay>();
			if (controllBtnRight != null)
			{
				controllBtnRight.SetGameManager(this);
				controllBtnRight.SetInputEnable(false);
			}
		}
		if (edit_goLeftButton != null)
		{
			controllBtnLeft = edit_goLeftButton.GetComponent<ButtonGamePlay>();
			if (controllBtnLeft != null)
			{
				controllBtnLeft.SetGameManager(this);
				controllBtnLeft.SetInputEnable(false);
			}
		}
		if (edit_goPauseButton != null)
		{
			controllBtnPause = edit_goPauseButton.GetComponent<ButtonPause>();
			if (controllBtnPause != null)
			{
				controllBtnPause.SetGameManager(this);
			}
		}
	}

	/// <summary>
	/// Calls each cached button without a null check, so all three must have been found by
	/// InitButton.
	/// </summary>
	void enableButton()
	{
		controllBtnRight.SetInputEnable(true);
		controllBtnLeft.SetInputEnable(true);
		controllBtnPause.SetInputEnable(true);
	}

	// Use this for initialization
	void Start()
	{
		// desactive pause
		pause = false;

		// Order matters: InitTimeStopItem must come before InitScore, whose UpdateScore call
		// writes the score into the item.
		InitPlayer();
		InitEnemies();
		InitTimeStopItem();
		InitScore();
		InitLife();
		InitButton();
		// initialize for popup
		popupMan = GetComponent<PopupManager>();
		// The popup manager lives on the same GameObject.
		popupMan.InitPopupGroup();
		popupMan.ClosePopup();
		// ADD BEGIN 20150717
		popupMan.InitPopupError();
		// ADD END 20150717

		damageFlag = false;
		state2_death_judge_wait_t = 0.0f;
		state3_death_judge_wait_t = 0.0f;
		state4_death_judge_wait_t = 0.0f;
		state5_death_judge_wait_t = 0.0f;
		t = 0;
		count = 0;
		noPtTimeCount = 0;
		TimeStopScoreCount = 0;
		isTimeStopGot = false;
		if (controllTimeStopItem != null)
		{
			TimeStopRate = controllTimeStopItem.timeStopRate;
		}
		InitLocalRanking();
		// The play count goes up on every scene start, before the play count achievements are
		// checked.
		SolbevioLocalData.play_num = (int)SolbevioLocalData.play_num + 1;
		AchievementCheckPlayCount();
		isInit = true;

		StartCoroutine (_StartPause ());

		// The Android back key opens the pause popup; GameOver clears this handler.
		SetAndroidBackKeyEvent(popupMan.OpenPopupPause);
	}

	// ゲーム開始ポーズを実行
	public void StartPause(){
		// ゲーム開始時のポーズ
		StartCoroutine (_StartPause ());
	}

	/// <summary>
	/// Plays the ready sound and holds systemPause for more than 3000 ms of real time, measured
	/// with a Stopwatch rather than game time. It then waits out any user pause before it enables
	/// the buttons. StartPause can run it again.
	/// </summary>
	private IEnumerator _StartPause(){

		// システム的にポーズされている状態
		// ゲームパネルからのポーズを無効にする
		// ゲーム開始ポーズ用
		SoundManager.Instance.PlaySE((int)SoundManager.SE_TYPES.READY_START);
		systemPause = true;

		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		sw.Start ();
		while( true ){
			// 3秒に1度ループを抜ける
			if (sw.ElapsedMilliseconds > 3000) {
				break;
			}
			yield return 0;	//ループを抜けないように1フレーム停止
		}
		sw.Stop ();		

		// ゲーム開始ポーズ終了
		// ユーザーがポーズしている場合は解除を待つ
		while (pause) {
			yield return 0;	//ループを抜けないように1フレーム停止
		}

		systemPause = false;
		enableButton ();

	}

	/// <summary>
	/// Changes only the alpha of the object's CanvasRenderer; objects without one are left
	/// unchanged.
	/// </summary>
	public static void set_color(GameObject gObject, float alpha)
	{
		CanvasRenderer cr = gObject.GetComponent<CanvasRenderer>();
		if (cr == null)
		{
			return;
		}

		Color rgbaColor = cr.GetColor();
		rgbaColor.a = alpha;
		cr.SetColor(rgbaColor);
	}
	/// <summary>
	/// Maps player states 2 to 6 onto hit and death indexes 0 to 4; for example, state 5 gives 3.
	/// </summary>
	private int FixHitIndex(int index)
	{
		return index - 2;
	}
	/// <summary>
	/// Mirrors Score into the item and hides all digit objects. It then splits Score into digits,
	/// thousands first, and marks leading zeros -1 so they stay hidden. Example for 305: thousands
	/// 0 becomes -1, hundreds is 3, tens is 0 and stays 0 because zeroFlag is now true, and ones is
	/// 5, so "305" shows.
	/// </summary>
	public void UpdateScore()
	{
		controllTimeStopItem.currentScore = Score;
		int tmp = Score;
		// One digit per position, ones at index 0; -1 means the position stays hidden.
		int[] sim = { -1, -1, -1, -1 };
		int caret = 1;
		for (int i = 0; i < sim.Length; i++)
		{
			// After four passes, caret is 10000, one more than the largest four-digit value.
			caret = caret * 10;
		}
		{
			for (int i = 0; i < controllerGameScore.ranks.Length; i++)
			{
				for (int j = 0; j < 10; j++)
				{
					var score = controllerGameScore.ranks[i].goFigures[j];
					var active = false;
					score.SetActive(active);
				}
			}
		}
		// Starts true only if the value overflows or the thousands digit is non-zero.
		var zeroFlag = ((tmp >= caret) || ((tmp % caret / (caret / 10)) > 0));
		// Values of 10000 or more display as 9999.
		tmp = ((tmp >= caret) ? caret - 1 : tmp);
		for (int i = sim.Length - 1; i >= 0; i--)
		{
			int result = (tmp % caret / (caret / 10));
			sim[i] = result;
			// Keeps a single visible 0 when Score is 0; all higher positions become -1.
			if ((tmp == 0) && (i == 0))
			{
				sim[i] = result;
			}
			else if (sim[i] == 0)
			{
				sim[i] = ((!zeroFlag) ? -1 : result);
			}
			zeroFlag = ((zeroFlag) || ((result != 0) || ((tmp >= caret) && (result > 0))));
			caret = caret / 10;
		}
		{
			// For each visible position, activates the child object for that digit.
			for (uint i = 0; i < sim.Length; i++)
			{
				if (sim[i] == -1) { continue; }
				var numberZero = sim[i];
				var score = controllerGameScore.ranks[i].goFigures[numberZero];
				score.SetActive(true);
			}
		}
	}

	void MoveKeyCheck(ButtonGamePlay btn, KeyCode key)
	{
		if (btn == null)
		{
			return;
		}
		if (Input.GetKeyUp(key))
		{
		}
		else if (Input.GetKeyDown(key))
		{
		}
	}
	void MoveKeyBoardCheck()
	{
		if (controllBtnLeft != null)
		{
			MoveKeyCheck(controllBtnLeft, KeyCode.LeftArrow);
			MoveKeyCheck(controllBtnLeft, KeyCode.A);
		}
		if (controllBtnRight != null)
		{
			MoveKeyCheck(controllBtnRight, KeyCode.RightArrow);
			MoveKeyCheck(controllBtnRight, KeyCode.D);
		}
	}
	/// <summary>
	/// Dims or restores the current player sprite, the bag while treasureFlag is set, and the arm
	/// in states 5 and 6.
	/// </summary>
	private void UpdateDamagedPlayer(bool bActive)
	{
		// Player
		float active = (bActive) ? ALPHA_ACTIVE : ALPHA_INACTIVE;
		set_color(controllPlayer.nowPlayer, active);
		if (controllPlayer.treasureFlag)
		{
			set_color(controllPlayer.nowBag, active);
		}
		if ((controllPlayer.state == 5) || (controllPlayer.state == 6))
		{
			set_color(controllPlayer.nowArm, active);
		}
	}
	// Player hit
	private void UpdateDamaged()
	{
		// t grows by real frame time. The branches run from latest to earliest: above 2.5 s comes
		// the end of the animation, between 1.5 s and 2.5 s the corpse shows, and below that the
		// hit sprite and player blink together every BLINK_TIME frames.
		t += Time.deltaTime;
		if (t > CORPSETIME)
		{
			SetCorpseColor(FixHitIndex(controllPlayer.state), false);
			UpdateDamagedPlayer(false);

			// ゲームが続行出来るか判定する
			if (Life > 0)
			{
				// 継続
				for (uint i = 0; i < edit_goEnemies.Length; i++)
				{
					controllEnemies[i].stopFlag = false;
					controllEnemies[i].isDamage = true;
				}
				controllPlayer.stopFlag = false;
				controllTimeStopItem.stopFlag = false;
				controllPlayer.isDamage = true;
				controllTimeStopItem.isDamage = true;
				controllBtnPause.SetInputEnable(true);
			}
			else
			{
				// ゲームオーバー
				Life--;
				GameOver();
			}

			// Resets the shared counters so the next hit starts its blink from the beginning.
			damageFlag = false;
			t = 0;
			count = 0;

		}
		else if (t > DAMAGETIME)
		{
			// corpse
			SetHitColor(FixHitIndex(controllPlayer.state), false);
			SetCorpseColor(FixHitIndex(controllPlayer.state), true);
			UpdateDamagedPlayer(false);
		}
		else
		{
			// Normal : flash
			count++;
			if (count <= BLINK_TIME)
			{
				SetHitColor(FixHitIndex(controllPlayer.state), false);
				UpdateDamagedPlayer(false);
			}
			else if (count <= BLINK_TIME * 2)
			{
				SetHitColor(FixHitIndex(controllPlayer.state), true);
				UpdateDamagedPlayer(true);
			}
			else
			{
				count = 0;
			}
		}
	}
	// Normal
	private void UpdateNormal()
	{
		// When the item reports showFlag, its getFlag is forced on and the pickup is recorded in
		// isTimeStopGot.
		if (controllTimeStopItem.showFlag)
		{
			controllTimeStopItem.getFlag = true;
			isTimeStopGot = true;
		}
		else
		{
		}

		// Without an active time stop, enemies move and hits are checked. The pairs are player 2
		// with SNAKE 3, player 3 with GIROTINE 4, player 4 with ROCK 5, and player 5 or 6 with
		// MIIRA 3.
		if (!controllTimeStopItem.getFlag)
		{
			flash_count = 0;
			for (uint i = 0; i < edit_goEnemies.Length; i++)
			{
				controllEnemies[i].stopFlag = false;
			}

			// Player, Enemy hit
			// Command of 3 weapon have waittime for judging hit
			if ((controllPlayer.state == 2) && (controllEnemies[(int)ENEMY_TYPE.SNAKE].state == 3))
			{
				// The overlap must add up to more than 0.15 s, about 10 frames at 60 fps. If only
				// the enemy leaves its state, the time already counted is kept until the player's
				// state changes.
				state2_death_judge_wait_t += Time.deltaTime;
				if (state2_death_judge_wait_t > 0.15f)
				{
					state2_death_judge_wait_t = 0;
					deathJudge();
				}
			}
			else if ((controllPlayer.state == 3) && (controllEnemies[(int)ENEMY_TYPE.GIROTINE].state == 4))
			{
				state3_death_judge_wait_t += Time.deltaTime;
				if (state3_death_judge_wait_t > 0.15f)
				{
					state3_death_judge_wait_t = 0;
					deathJudge();
				}
			}
			else if ((controllPlayer.state == 4) && (controllEnemies[(int)ENEMY_TYPE.ROCK].state == 5))
			{
				state4_death_judge_wait_t += Time.deltaTime;
				if (state4_death_judge_wait_t > 0.15f)
				{
					state4_death_judge_wait_t = 0;
					deathJudge();
				}
			}
			else if ((controllPlayer.state == 5) || (controllPlayer.state == 6))
			{
				if (controllEnemies[(int)ENEMY_TYPE.MIIRA].state == 3)
				{
					state5_death_judge_wait_t += Time.deltaTime;
					if (state5_death_judge_wait_t > 0.15f)
					{
						state5_death_judge_wait_t = 0;
						deathJudge();
					}
				}
			}
			// A timer is cleared only when the player leaves its state, so the next hit in that
			// state starts counting from zero.
			if (controllPlayer.state != 2)
			{
				state2_death_judge_wait_t = 0;
			}
			if (controllPlayer.state != 3)
			{
				state3_death_judge_wait_t = 0;
			}
			if (controllPlayer.state != 4)
			{
				state4_death_judge_wait_t = 0;
			}
			if ((controllPlayer.state != 5) && (controllPlayer.state != 6))
			{
				state5_death_judge_wait_t = 0;
			}
		}
		else
		{
			// While the item is active, enemies are frozen and blink. Frames 1 to 99 and frames
			// after 280 of flash_count blink; frames 100 to 280 stay solid.
			for (uint i = 0; i < edit_goEnemies.Length; i++)
			{
				controllEnemies[i].stopFlag = true;
			}

			count++;
			flash_count++;

			if ((flash_count < 100) || (flash_count > 280))
			{
				if (count <= BLINK_TIME)
				{
					for (uint i = 0; i < edit_goEnemies.Length; i++)
					{
						controllEnemies[i].setColor(ALPHA_INACTIVE);
					}
				}
				else if (count <= BLINK_TIME * 2)
				{
					for (uint i = 0; i < edit_goEnemies.Length; i++)
					{
						controllEnemies[i].setColor(ALPHA_ACTIVE);
					}
				}
				else
				{
					count = 0;
				}
			}

			else
			{
				for (uint i = 0; i < edit_goEnemies.Length; i++)
				{
					controllEnemies[i].setColor(ALPHA_ACTIVE);
				}
			}
		}

		// Time without scoring only grows while not paused; after 60 s the achievement is reported
		// every frame until a point is scored.
		if (!pause)
		{
			noPtTimeCount += Time.deltaTime;
		}

		if (noPtTimeCount >= 60f)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score0andOver1Minutes_ChickenHunter);
		}

		/// <summary>
		/// Collision
		/// </summary>
		/// <remarks>
		/// getFlag 宝物を取得した時
		/// throwFlag バッグを投げて宝物をゲットした時
		/// </remarks>
		if (controllPlayer.getFlag || controllPlayer.throwFlag)
		{
			// ADD BEGIN 20150715 スコアチェック
			AddScore(((controllPlayer.getFlag ? 1 : 3)));
			// ADD END 20150715 スコアチェック
			noPtTimeCount = 0f;
			// Just above, a getFlag pickup adds 1 and a throwFlag pickup adds 3; if both are set,
			// getFlag wins. The time stop count goes up once per scoring event.
			if (controllTimeStopItem.getFlag)
			{
				++TimeStopScoreCount;
			}
			UpdateScore();
			SoundManager.Instance.PlaySE((int)SoundManager.SE_TYPES.ITEM_GET);

			// The item is shown again only when it is idle, Score has reached its rate,
			// lastScoreFlag is set and the point came from getFlag; clearing lastScoreFlag limits
			// this to one showing per arming.
			if (!controllTimeStopItem.IsWorking())
			{
				TimeStopRate = (int)controllTimeStopItem.timeStopRate;
				if (Score >= TimeStopRate)
				{
					if (controllPlayer.lastScoreFlag)
					{
						if (controllPlayer.getFlag)
						{
							controllPlayer.lastScoreFlag = false;
							controllTimeStopItem.ShowSelf();
						}
					}
				}
			}
			// Clears both flags so the same pickup is not scored again next frame.
			controllPlayer.getFlag = false;
			controllPlayer.throwFlag = false;
		}
	}
	// ADD BEGIN 20150720
	public void AddScore(int value)
	{
        // Clamps the result to 0 to 9999. It does not redraw the digits; callers must call
        // UpdateScore.
        Score = Mathf.Clamp(Score + value, 0, SCORE_MAX);
	}
	// ADD END 20150720
	// Update is called once per frame
	void Update()
	{
		// Copied every frame, even before initialisation finishes.
		sendScore = (bool)SolbevioLocalData.send_hiscore;
		if (!isInit)
		{
			return;
		}
		// A negative Life means GameOver has already run, so play logic stops.
		if (Life < 0)
		{
			return;
		}

		// Runs every frame, so each score achievement reached is reported again on every frame.
		AchievementCheckScore();

		if (damageFlag)
		{
			UpdateDamaged(); // Hit animation update 
		}
		else
		{
			UpdateNormal(); // Normal animation update 
		}
	}

	/// <summary>
	/// Only indexes past the end are clamped, to the last entry; the object is shown or dimmed
	/// through its alpha.
	/// </summary>
	private void SetHitColor(int index, bool show)
	{
		if (edit_goHit.Length <= index)
		{
			index = edit_goHit.Length - 1;
		}
		if (show)
		{
			ObjectOn(edit_goHit[index]);
		}
		else
		{
			ObjectOff(edit_goHit[index]);
		}
	}
	/// <summary>
	/// Same clamping and toggling as SetHitColor, applied to the death sprites.
	/// </summary>
	private void SetCorpseColor(int index, bool show)
	{
		if (edit_goDeath.Length <= index)
		{
			index = edit_goDeath.Length - 1;
		}
		if (show)
		{
			ObjectOn(edit_goDeath[index]);
		}
		else
		{
			ObjectOff(edit_goDeath[index]);
		}
	}
	/// <summary>
	/// Lowers Life and dims the sprite at the new index (3 to 2 dims the third). While Life is
	/// still 0 or more, it freezes every actor and disables pause; the screenshot is taken when
	/// Life hits 0.
	/// </summary>
	private void deathJudge()
	{
		Life--;
		if ((0 <= Life) && (Life < edit_goLives.Length))
		{
			SoundManager.Instance.PlaySE((int)SoundManager.SE_TYPES.MISS_MATCH);
			set_color(edit_goLives[Life], ALPHA_INACTIVE);
		}
		if (Life >= 0)
		{
			damageFlag = true;
			for (uint i = 0; i < edit_goEnemies.Length; i++)
			{
				controllEnemies[i].stopFlag = true;
			}
			controllPlayer.stopFlag = true;
			controllTimeStopItem.stopFlag = true;
			controllBtnPause.SetInputEnable(false);

			// 体力が0になった事をトリガーに画面を保存する
			if (Life == 0)
			{
				ScreenShotFileName = TakeScreenshot();
			}
		}
	}
	/// <summary>
	/// Clears the back key handler, flags every enemy and the player as game over, and merges Score
	/// into the local top ten. It then writes all ten slots back to storage.
	/// </summary>
	private void GameOver()
	{
		SetAndroidBackKeyEvent(null);
		bool NewRecordFlag = false;
		if (Score == 777)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score777PtGameOver_LuckyHunter);
		}
		for (uint i = 0; i < edit_goEnemies.Length; i++)
		{
			controllEnemies[i].isGameOver = true;
		}
		controllPlayer.isGameOver = true;
		SoundManager.Instance.PlaySE((int)SoundManager.SE_TYPES.TIME_UP);

		for (int i = 0; i < highScore.Length; i++)
		{
			// The first entry that Score equals or beats takes the new score, and lower entries
			// shift down by one while the last drops off. For example, Score 40 into 50, 40, 30
			// gives 50, 40, 40, 30. Only a placement at index 0 counts as a new record.
			if (Score >= highScore[i])
			{
				if (i == 0) { NewRecordFlag = true; }
				HighScoreFlag = true;
				for (int j = highScore.Length - 1; j > i; j--)
				{
					if ((j - 1) < 0) { break; }
					highScore[j] = highScore[j - 1];
				}
				highScore[i] = Score;
				break;
			}
		}
		for (uint i = 0; i < highScore.Length; i++)
		{
			switch (i)
			{
				case 0: SolbevioLocalData.high_score_local_0 = highScore[i]; break;
				case 1: SolbevioLocalData.high_score_local_1 = highScore[i]; break;
				case 2: SolbevioLocalData.high_score_local_2 = highScore[i]; break;
				case 3: SolbevioLocalData.high_score_local_3 = highScore[i]; break;
				case 4: SolbevioLocalData.high_score_local_4 = highScore[i]; break;
				case 5: SolbevioLocalData.high_score_local_5 = highScore[i]; break;
				case 6: SolbevioLocalData.high_score_local_6 = highScore[i]; break;
				case 7: SolbevioLocalData.high_score_local_7 = highScore[i]; break;
				case 8: SolbevioLocalData.high_score_local_8 = highScore[i]; break;
				case 9: SolbevioLocalData.high_score_local_9 = highScore[i]; break;
			}
		}
		// Reported when the top five stored scores are all 999 or more.
		if ((int)SolbevioLocalData.high_score_local_0 >= 999 && (int)SolbevioLocalData.high_score_local_1 >= 999 && (int)SolbevioLocalData.high_score_local_2 >= 999 && (int)SolbevioLocalData.high_score_local_3 >= 999 && (int)SolbevioLocalData.high_score_local_4 >= 999)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_LocalRanking1to5Score999_ThankYouForPlaying);
		}

		if (HighScoreFlag)
		{
		}

		// StartResult only starts the coroutine, so PlayerPrefs.Save runs right away, before any
		// network step.
		StartResult (NewRecordFlag);
        PlayerPrefs.Save();


	}

	// 結果画面表示
	public void StartResult(bool newRecord){
		StartCoroutine (_StartResult (newRecord));
	}

	/// <summary>
	/// Marks a new record as pending with send_hiscore, then signs up if there is no user_id and
	/// waits for done or error. Next it asks for a name until one is sent or a network error
	/// occurs, sends highScore[0] if pending, fetches the ranking, and finally opens the result
	/// popup. Each wait ends when a callback sets its flag.
	/// </summary>
	private IEnumerator _StartResult(bool newRecord){


		// If server acsess, send high_score

		if (newRecord) 
		{
			SolbevioLocalData.send_hiscore = true;
		}

		bNetworkError = false;


		// user_id 無ければ新規発行リクエスト
		if (string.IsNullOrEmpty (SaveDataManager.user_id)) {

			indicator.On ();
			Garvevik.Debug.Log ("[Solbevio:] SolbevioLocalData.user_id " + SaveDataManager.user_id);
			Garvevik.Debug.Log ("[Solbevio:GameManager._StartResult] SolbevioServerAPI.SignUp()");
			SolbevioServerAPI.SignUp (OnSignUp);

			while (!(SingletonMonoBehaviour<GameData>.Instance.signUpDone || SolbevioServerAPI.signUpError)) {
				yield return null;
			}

		}

		// email まではリクエストチャレンジ
		if (!string.IsNullOrEmpty (SaveDataManager.user_id)) {

			// OnPlayerName failure clears the stored name, so the popup opens again;
			// OnErrorPlayerName ends the loop only when it flags a network error.
			while (string.IsNullOrEmpty (SolbevioLocalData.player_name) && !bNetworkError) {

				bSendNameError = false;
				// プレイヤー名入力
				indicator.Off ();
				popupMan.OpenPopupNameEntry ();

				// Waits until the name entry popup stores a name.
				while (string.IsNullOrEmpty (SolbevioLocalData.player_name)) {
					yield return 0;
				}

				indicator.On ();

				// サーバに PlayerName を送る
				bSendName = false;
				Garvevik.Debug.Log ("[Solbevio:] SolbevioServerAPI.PlayerName()");
				ServerAPI.PlayerName (SolbevioLocalData.player_name, OnPlayerName, OnErrorPlayerName);

				while (!bSendName && !bSendNameError && !bNetworkError) {
					yield return 0;
				}
			}

			// send_hiscore persists and is cleared only by a successful OnSendScore, so a failed
			// send is tried again after a later game.
			if (SolbevioLocalData.send_hiscore && !bNetworkError) 
			{
				SolbevioLocalData.send_hiscore = true;

				if (!bNetworkError) {

					indicator.On ();

					// サーバにスコアを送る
					bSendScore = false;
					Garvevik.Debug.Log ("[Solbevio:] SolbevioServerAPI.SendScore()");
					// Sends the best local score, not necessarily the score of this session.
					SolbevioServerAPI.SendScore (highScore[0], OnSendScore, OnErrorSendScore);

					// Both OnSendScore and OnErrorSendScore set bSendScore, so this wait ends on
					// either outcome.
					while (!bSendScore) {
						yield return 0;
					}
				}
			}

			if (!bNetworkError) {

				indicator.On ();

				// サーバからランキングを受け取る
				bGetRanking = false;
				Garvevik.Debug.Log ("[Solbevio:] SolbevioServerAPI.GetRanking()");
				SolbevioServerAPI.GetRanking (OnGetRanking, OnErrorGetRanking);

				while (!bGetRanking) {
					yield return 0;
				}
			}
		}

		// 結果表示
		indicator.Off ();
		// The result popup gets the best local score and the new record flag.
		popupMan.UpdateResultScore( highScore[0], newRecord );
		popupMan.OpenPopupResult();
	}

	/// <summary>
	/// Shows or dims an object through its alpha; the object stays active.
	/// </summary>
	public static void ObjectOn(GameObject obj)
	{
		set_color(obj, ALPHA_ACTIVE);
	}
	public static void ObjectOff(GameObject obj)
	{
		set_color(obj, ALPHA_INACTIVE);
	}

	// ADD BEGIN 2015/07/18
	// サーバ通信系の追加関数
	public void OnSendScore(IDictionary jsonList)
	{
		// Success means result_code equals "0". Then the player's rank is stored and the pending
		// send is cleared. bSendScore is set in every case to release _StartResult.
		Garvevik.Debug.Log("[solbevio: ] OnStatusCheck ...");

		if (jsonList == null) {
			Garvevik.Debug.Log ("[solbevio: ] OnStatusCheck() jsonList == null");
		} else {
			Garvevik.Debug.Log ("[solbevio: ] OnStatusCheck() jsonList != null && result_code: " + jsonList["result_code"].ToString());
		}
		bool	is_success	=	((jsonList != null) && (jsonList["result_code"].ToString().Equals("0")));

		if (is_success) {

			Garvevik.Debug.Log ("[solbevio: ] OnStatusCheck() my_ranking: " + jsonList["my_ranking"]);
			SolbevioLocalData.ranking = jsonList["my_ranking"].ToString();
			SolbevioLocalData.send_hiscore = false;

		} else {
			Garvevik.Debug.Log ("[solbevio: ] OnStatusCheck() error");
			UnityEngine.Debug.LogError ("error");
		}

		bSendScore = true;
	}

	/// <summary>
	/// Hides the indicator and shows the error, either as a native two-button dialog that calls
	/// back "CB_OnError_StatusCheck" on this object or as a plain dialog. It then releases the
	/// wait.
	/// </summary>
	public void OnErrorSendScore(GarvevikWWWERROR err)
	{
		indicator.Off ();

		if( err.url_flg ) {

			Native.ShowDialogWithOKCacelCustomButtonLabel(
				string.Empty,
				err.message,
				this.gameObject, "CB_OnError_StatusCheck",
				err.url_button,
				err.cancel_button);
		} else {

			SolbevioServerAPI.ShowDialog(err.message);
		}
		UnityEngine.Debug.Log (err.message);

		bSendScore = true;
	}

	/// <summary>
	/// On a failed response, clears the name both in memory and in storage, so _StartResult asks
	/// for it again.
	/// </summary>
	public void OnPlayerName(IDictionary jsonList)
	{
		Garvevik.Debug.Log("[solbevio: ] OnPlayerName ...");

		if (jsonList == null) {
			Garvevik.Debug.Log ("[solbevio: ] OnPlayerName() jsonList == null");
		} else {
			Garvevik.Debug.Log ("[solbevio: ] OnPlayerName() jsonList != null && result_code: " + jsonList["result_code"].ToString());
		}
		bool	is_success	=	((jsonList != null) && (jsonList["result_code"].ToString().Equals("0")));

		if (is_success) {
		} else {
			Garvevik.Debug.Log ("[solbevio: ] OnPlayerName() error");
			UnityEngine.Debug.LogError ("error");
			SolbevioLocalData.player_name = string.Empty;
			SolbevioLocalData.DeletePlayerName();
		}

		bSendName = true;
	}

	/// <summary>
	/// Always clears the name. An empty result_code is treated as a network error, which ends the
	/// name loop and skips the later server steps.
	/// </summary>
	public void OnErrorPlayerName(GarvevikWWWERROR err)
	{
		indicator.Off ();

		Garvevik.Debug.Log ("[Solbevio:] SolbevioServerAPI.PlayerName Error:" + err.message );

		if( err.url_flg ) {

			Native.ShowDialogWithOKCacelCustomButtonLabel(
				string.Empty,
				err.message,
				this.gameObject, "CB_OnErroPlayerName",
				err.url_button,
				err.cancel_button);
		} else {

			SolbevioServerAPI.ShowDialog(err.message);
		}
		UnityEngine.Debug.Log (err.message);

		SolbevioLocalData.player_name = string.Empty;
		SolbevioLocalData.DeletePlayerName();

		if (string.IsNullOrEmpty (err.result_code)) 
		{
			// ネットワークエラーで抜ける
			bNetworkError = true;
		} 
		else {
			// result_code != null の時は 失敗レスポンス
		}

		bSendNameError = true;
	}

	/// <summary>
	/// Reads each ranking entry's fields as strings and parses the score with int.Parse. Entry i
	/// goes into ranking slot i, and the rank of the entry whose user_id matches the local one
	/// becomes the player's ranking.
	/// </summary>
	public void OnGetRanking(IDictionary jsonList)
	{
		Garvevik.Debug.Log("[solbevio: ] OnGetRanking ...");

		if (jsonList == null) {
			Garvevik.Debug.Log ("[solbevio: ] OnGetRankingp() jsonList == null");
		} else {
			Garvevik.Debug.Log ("[solbevio: ] OnGetRanking() jsonList != null && result_code: " + jsonList["result_code"].ToString());
		}
		bool	is_success	=	((jsonList != null) && (jsonList["result_code"].ToString().Equals("0")));

		if (is_success) {
			IList ranking_data = (IList)jsonList["ranking_data"];

			for(int i = 0; i < ranking_data.Count; ++i)
			{
				IDictionary	item	=	(IDictionary)ranking_data[i];
				string	elementRank = (string)item["rank"];
				string	elementPlayerId = (string)item["user_id"];
				string	elementScore = (string)item["score"];
				string	elementPlayerName = (string)item["name"];

				if (SaveDataManager.user_id == elementPlayerId) {
					SolbevioLocalData.ranking = elementRank;
				}
				GameData.SetRankingList(i, elementPlayerName, int.Parse(elementScore));

			}
			GameData.RankingDataAvailable = true;


		} else {
			Garvevik.Debug.Log ("[solbevio: ] OnGetRanking() error");
			UnityEngine.Debug.LogError ("error");
		}

		bGetRanking = true;
	}

	/// <summary>
	/// Shows the error like OnErrorSendScore, then sets bGetRanking so the result popup still
	/// opens.
	/// </summary>
	public void OnErrorGetRanking(GarvevikWWWERROR err)
	{
		indicator.Off ();

		if( err.url_flg ) {

			Native.ShowDialogWithOKCacelCustomButtonLabel(
				string.Empty,
				err.message,
				this.gameObject, 
				"CB_OnError_StatusCheck",
				err.url_button,
				err.cancel_button);
		} else {

			SolbevioServerAPI.ShowDialog(err.message);
		}
		UnityEngine.Debug.Log (err.message);

		bGetRanking = true;
	}
	// ADD END
	#region achievement
	private void AchievementCheckPlayCount()
	{
		if (1 <= (int)SolbevioLocalData.play_num)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_FirstPlay_KakedashiHunter);
		}
		if (100 <= (int)SolbevioLocalData.play_num)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Play100Num_BeteranHunter);
		}
		if (1000 <= (int)SolbevioLocalData.play_num)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Play1000Num_HuntingMaster);
		}
	}

	private void AchievementCheckScore()
	{
		if (Score >= 20)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score20Pt_KonaretaHunter);
		}
		if (Score >= 50)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score50Pt_IchininmaeHunter);
		}
		if (Score >= 100)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score100Pt_TakumiHunter);
		}
		// Needs 100 points with no scoring event during a time stop.
		if (Score >= 100 && TimeStopScoreCount == 0)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_SunadokeiNotGetPtScore100Pt_LimitedHunter);
		}
		if (Score >= 200)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score200Pt_MitsuboshimaeHunter);
		}
		if (Score >= 500)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score500Pt_DensetsuHunter);
		}
		if (Score >= 999)
		{
			SolbevioLoginAchievement.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_Score999Pt_OtakaraHunter);
		}
	}
	#endregion
	#region Img Proc
	/// <summary>
	/// Uses a fixed file name, so each capture replaces the last one, and returns that name joined
	/// to persistentDataPath.
	/// </summary>
	private string TakeScreenshot()
	{
		string imgName = GetScreenshotImageName("screenshot", "png");
		Application.CaptureScreenshot(imgName);
        string path = Application.persistentDataPath + "/" + imgName;
        return path;
    }
	/// <summary>
	/// Builds "screenshot_otakarahunter.png" from the arguments given in TakeScreenshot.
	/// </summary>
	private string GetScreenshotImageName(string baseName, string extension)
	{
		return baseName + "_otakarahunter." + extension;
	}
	#endregion
}
