/*
 * Static accessors for the values kept in local save data: sign-in state, player name, play count,
 * per-index achievement status, ten local high-score slots, the ranking text, a score-sending
 * flag, the first-tutorial flag and the sound and recording toggles. Each getter reads through
 * SaveDataManager with a fixed key and a default, then casts the result to an Obscured type. Each
 * setter writes back under the same key. Every item has a Delete method that removes its key, and
 * DeleteAll calls them all.
 */
using UnityEngine;
using Garvevik;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class SolbevioLocalData : SaveDataManager {
        /// <summary>
        /// Defaults handed to GetBool for the sound and recording toggles; every other bool
        /// property here passes false.
        /// </summary>
        private const bool DEFAULT_VALUE_SOUND_SETTING_TOGGLE = true;
        private const bool DEFAULT_VALUE_REC_SETTING_TOGGLE = true;

	// サインインステータス
	private static readonly string SYSTEM_SIGN_IN_STATUS_KEY = "SYSTEM_SIGN_IN_STATUS_KEY";
	// プレイヤー名
	private static readonly string SYSTEM_PLAYER_NAME_KEY = "SYSTEM_PLAYER_NAME_KEY";
	// プレイ回数
	private static readonly string SYSTEM_PLAY_NUM_KEY = "SYSTEM_PLAY_NUM_KEY";
	// アチーブメント
	private static readonly string SYSTEM_ACHIEVEMENT_KEY = "SYSTEM_ACHIEVEMENT_KEY";
	// アチーブメントステータス (stored as an int by SetAchievementStatus; never set reads as 0)
	public static class SolbevioAchievementStatus {
		// 達成済み
		public const int Finished = 1;
	}
	// ハイスコア
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_0_KEY = "SYSTEM_HIGHSCORE_LOCAL_0_KEY";
	/// <summary>
	/// Each high-score slot from 0 to 9 has its own key, property and Delete method;
	/// BaloonCurrentRanking reads slot 0 as the player's best when ranking.
	/// </summary>
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_1_KEY = "SYSTEM_HIGHSCORE_LOCAL_1_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_2_KEY = "SYSTEM_HIGHSCORE_LOCAL_2_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_3_KEY = "SYSTEM_HIGHSCORE_LOCAL_3_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_4_KEY = "SYSTEM_HIGHSCORE_LOCAL_4_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_5_KEY = "SYSTEM_HIGHSCORE_LOCAL_5_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_6_KEY = "SYSTEM_HIGHSCORE_LOCAL_6_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_7_KEY = "SYSTEM_HIGHSCORE_LOCAL_7_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_8_KEY = "SYSTEM_HIGHSCORE_LOCAL_8_KEY";
	private static readonly string SYSTEM_HIGHSCORE_LOCAL_9_KEY = "SYSTEM_HIGHSCORE_LOCAL_9_KEY";
	// ランキング
	private static readonly string SYSTEM_RANKING_KEY = "SYSTEM_RANKING_KEY";
	// スコアを送信している[ボタン稼動中]
	private static readonly string SYSTEM_SEND_HISCORE_KEY = "SYSTEM_SEND_HISCORE_KEY";
	// 初回チュートリアルを終了済み
	private static readonly string SYSTEM_FIRST_TUTORIAL_KEY = "SYSTEM_FIRST_TUTORIAL_KEY";
	
	/// <summary>
	/// Keys for the two settings toggles, which are read with the true defaults above.
	/// </summary>
	private static readonly string SYSTEM_SOUND_SETTING_TOGGLE_KEY = "SYSTEM_SOUND_SETTING_TOGGLE_KEY";
	private static readonly string SYSTEM_REC_SETTING_TOGGLE_KEY = "SYSTEM_REC_SETTING_TOGGLE_KEY";

	/// <summary>すべて削除</summary>
	static public void DeleteAll(){
		// サインインステータス
		DeleteSignInStatus();
		// プレイヤー名
		DeletePlayerName();
		// プレイ回数
		DeletePlayNum();
		// アチーブメント
		for(int i=0; i<17; i++){
			// Clears only achievement indices 0 through 16; a status set through
			// SetAchievementStatus with a higher index keeps its key.
			DeleteAchievementKey(i);
		}
		// ハイスコア
		DeleteHighScoreLocal0();
		DeleteHighScoreLocal1();
		DeleteHighScoreLocal2();
		DeleteHighScoreLocal3();
		DeleteHighScoreLocal4();
		DeleteHighScoreLocal5();
		DeleteHighScoreLocal6();
		DeleteHighScoreLocal7();
		DeleteHighScoreLocal8();
		DeleteHighScoreLocal9();
		// スコアを送信している[ボタン稼動中]
		DeleteSendHiscore();
		// ランキング
		DeletRanking();
		
		// The tutorial flag and both toggles are cleared as well, so DeleteAll removes every key
		// this class writes except achievements above index 16.
		DeleteFirstTutorial();
		
		DeleteSoundSettingToggle();
		DeleteRecSettingToggle();
	}

	/// <summary>
	/// サインインステータス
	/// </summary>
	static public ObscuredBool sign_in_status{
		get{
			// Passes false as the default and casts the plain bool to ObscuredBool for callers.
			return (ObscuredBool)SaveDataManager.GetBool(SYSTEM_SIGN_IN_STATUS_KEY, false);
		}
		set{
			SaveDataManager.SetBool(SYSTEM_SIGN_IN_STATUS_KEY, value);
		}
	}
	/// <summary>サインインステータスを削除</summary>
	static public void DeleteSignInStatus(){
		// DeleteKey comes from the SaveDataManager base and removes only this one key.
		DeleteKey(SYSTEM_SIGN_IN_STATUS_KEY);
	}

	/// <summary>
	/// プレイヤー名
	/// </summary>
	static public ObscuredString player_name{
		get{
			// The empty string is the default passed when reading the name.
			return (ObscuredString)SaveDataManager.GetString(SYSTEM_PLAYER_NAME_KEY, string.Empty);
		}
		set{
			SaveDataManager.SetString(SYSTEM_PLAYER_NAME_KEY, value);
		}
	}
	/// <summary>プレイヤー名を削除</summary>
	static public void DeletePlayerName(){
		DeleteKey(SYSTEM_PLAYER_NAME_KEY);
	}

	/// <summary>
	/// プレイ回数
	/// </summary>
	static public ObscuredInt play_num{
		get{
			// Read with a default of 0. DebugManager.PlusPlayNum adds to it with +=, which runs
			// this getter and then the setter, so each change is one save write.
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_PLAY_NUM_KEY, 0);
		}
		set{
			// Writes through SetInt under the same key the getter reads.
			SaveDataManager.SetInt(SYSTEM_PLAY_NUM_KEY, value);
		}
	}
	/// <summary>プレイ回数を削除</summary>
	static public void DeletePlayNum(){
		DeleteKey(SYSTEM_PLAY_NUM_KEY);
	}

	/// <summary>
	/// アチーブメントステータス変更
	/// </summary>
	static public void SetAchievementStatus(int idx, int value){
		// Achievement keys are the base key with the index appended, so index 3 uses
		// SYSTEM_ACHIEVEMENT_KEY3. The value is stored as given, and Finished (1) marks
		// completion.
		SaveDataManager.SetInt(SYSTEM_ACHIEVEMENT_KEY + idx, value);
	}
	
	/// <summary>
	/// アチーブメントステータス取得
	/// </summary>
	static public ObscuredInt GetAchievementStatus(int idx){
		// Reads the same appended key with a default of 0, which differs from Finished.
		return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_ACHIEVEMENT_KEY + idx, 0);
	}

	/// <summary>アチーブメントを削除</summary>
	static public void DeleteAchievementKey(int idx){
		// Removes one appended key; DeleteAll calls this for indices 0 through 16.
		DeleteKey(SYSTEM_ACHIEVEMENT_KEY + idx);
	}

	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_0{
		get{
			// Passes 0 as the default and casts the result to ObscuredInt; the nine slots below
			// repeat this with their own keys.
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_0_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_0_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_1{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_1_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_1_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_2{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_2_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_2_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_3{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_3_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_3_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_4{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_4_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_4_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_5{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_5_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_5_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_6{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_6_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_6_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_7{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_7_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_7_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_8{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_8_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_8_KEY, value);
		}
	}
	/// <summary>
	/// ローカルのハイスコア
	/// </summary>
	static public ObscuredInt high_score_local_9{
		get{
			return (ObscuredInt)SaveDataManager.GetInt(SYSTEM_HIGHSCORE_LOCAL_9_KEY, 0);
		}
		set{
			SaveDataManager.SetInt(SYSTEM_HIGHSCORE_LOCAL_9_KEY, value);
		}
	}

	/// <summary>ローカルのハイスコアを削除</summary>
	static public void DeleteHighScoreLocal0(){
		// Each slot's Delete method removes only that slot's key; DeleteAll calls all ten in
		// order.
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_0_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal1(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_1_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal2(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_2_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal3(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_3_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal4(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_4_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal5(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_5_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal6(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_6_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal7(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_7_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal8(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_8_KEY);
	}
	/// <summary>
	/// ローカルのハイスコアを削除
	/// </summary>
	static public void DeleteHighScoreLocal9(){
		DeleteKey(SYSTEM_HIGHSCORE_LOCAL_9_KEY);
	}

	/// <summary>
	/// ランキング
	/// </summary>
	static public ObscuredString ranking{
		get{
			// The ranking is stored as one string, with the empty string as the read default;
			// nothing in this class parses it.
			return (ObscuredString)SaveDataManager.GetString(SYSTEM_RANKING_KEY, string.Empty);
		}
		set{
			SaveDataManager.SetString(SYSTEM_RANKING_KEY, value);
		}
	}
	/// <summary>ランキングを削除</summary>
	static public void DeletRanking(){
		DeleteKey(SYSTEM_RANKING_KEY);
	}
	/// <summary>
	/// スコアを送信している[ボタン稼動中]
	/// </summary>
	static public ObscuredBool send_hiscore{
		get{
			// Read with a default of false; DeleteSendHiscore and DeleteAll remove the key.
			return (ObscuredBool)SaveDataManager.GetBool(SYSTEM_SEND_HISCORE_KEY, false);
		}
		set{
			SaveDataManager.SetBool(SYSTEM_SEND_HISCORE_KEY, value);
		}
	}
	/// <summary>
	/// スコア送信フラグを削除
	/// </summary>
	static public void DeleteSendHiscore(){
		DeleteKey(SYSTEM_SEND_HISCORE_KEY);
	}
	/// <summary>
	/// 初回チュートリアルを終了済み
	/// </summary>
	static public ObscuredBool first_tutorial_end{
		get{
			return (ObscuredBool)SaveDataManager.GetBool(SYSTEM_FIRST_TUTORIAL_KEY, false);
		}
		set{
			SaveDataManager.SetBool(SYSTEM_FIRST_TUTORIAL_KEY, value);
		}
	}
	/// <summary>
	/// 初回チュートリアルフラグを削除
	/// </summary>
	static public void DeleteFirstTutorial(){
		DeleteKey(SYSTEM_FIRST_TUTORIAL_KEY);
	}

	// サウンド設定トグル
	static public ObscuredBool sound_setting_toggle {
		get{
			// Passes DEFAULT_VALUE_SOUND_SETTING_TOGGLE, which is true, as the default, unlike the
			// other bool properties here.
			return (ObscuredBool)SaveDataManager.GetBool(SYSTEM_SOUND_SETTING_TOGGLE_KEY, DEFAULT_VALUE_SOUND_SETTING_TOGGLE);
		}
		set{
			SaveDataManager.SetBool(SYSTEM_SOUND_SETTING_TOGGLE_KEY, value);
		}
	}
	/// <summary>サウンド設定トグルを削除</summary>
	static public void DeleteSoundSettingToggle(){
		DeleteKey(SYSTEM_SOUND_SETTING_TOGGLE_KEY);
	}

	// 録画設定トグル
	static public ObscuredBool rec_setting_toggle {
		get{
			// Follows the same pattern as the sound toggle, with DEFAULT_VALUE_REC_SETTING_TOGGLE
			// (true) as its default.
			return (ObscuredBool)SaveDataManager.GetBool(SYSTEM_REC_SETTING_TOGGLE_KEY, DEFAULT_VALUE_REC_SETTING_TOGGLE);
		}
		set{
			SaveDataManager.SetBool(SYSTEM_REC_SETTING_TOGGLE_KEY, value);
		}
	}
	/// <summary>録画設定トグルを削除</summary>
	static public void DeleteRecSettingToggle(){
		DeleteKey(SYSTEM_REC_SETTING_TOGGLE_KEY);
	}
}
