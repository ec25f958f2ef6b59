using System.Collections.Generic;
using UnityEngine;

public class SolbevioAchievement {
	// List of Achievement
	//--------------------------------------------------------------
	/// <summary>
	/// The value is also the index of the local status (SolbevioLocalData) and of the id in
	/// GooglePlaySetting, so new keys go at the end, before NUM. AKI_1K has no id.
	/// </summary>
	public enum SolbevioAchievementKey {
		AKI_1K = 0,
		AchievementKey_FirstPlay_KakedashiHunter,
		AchievementKey_Play100Num_BeteranHunter,
		AchievementKey_Play1000Num_HuntingMaster,
		AchievementKey_Score20Pt_KonaretaHunter,
		AchievementKey_Score50Pt_IchininmaeHunter,
		AchievementKey_Score100Pt_TakumiHunter,
		AchievementKey_Score200Pt_MitsuboshimaeHunter,
		AchievementKey_Score500Pt_DensetsuHunter,
		AchievementKey_Score999Pt_OtakaraHunter,
		AchievementKey_SunadokeiNotGetPtScore100Pt_LimitedHunter,
		AchievementKey_Score777PtGameOver_LuckyHunter,
		AchievementKey_Score0andOver1Minutes_ChickenHunter,
		AchievementKey_LocalRanking1to5Score999_ThankYouForPlaying,
		AchievementKey_ReturnToEntrance100Num_SeitouhaHunter,
		AchievementKey_UseSNSShare_KizunaHunter,
		NUM,
	};

	static Dictionary<SolbevioAchievementKey, string> achievements;

	/// <summary>
	/// Runs once before first use; the GooglePlaySetting asset must be loadable from Resources.
	/// </summary>
	static SolbevioAchievement() {
		setAchievements();
	}

	private static void setAchievements() {
		//Load from GooglePlaySetting
		achievements = new Dictionary<SolbevioAchievementKey, string>();
		GooglePlaySetting resource = Resources.Load<GooglePlaySetting>("GooglePlaySetting");
		for (int i = 0; i < (int)SolbevioAchievementKey.NUM; i++) {
			achievements.Add((SolbevioAchievementKey)i, resource.GetAchievementId(i));
		}
	}

	/// <summary>
	/// string.Empty for a key without an id.
	/// </summary>
	public static string getAchievementId(SolbevioAchievementKey achievementKey) {
		return achievements [achievementKey];
	}
}
