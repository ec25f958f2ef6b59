/*
 * Keeps one GameData object alive across scenes and holds a static, fixed 100-slot ranking table
 * that callers fill by index, clear and read back.
 */
using UnityEngine;

public class GameData :SingletonMonoBehaviour<GameData>
{
		public bool signUpDone;
		private static ScrollController.RankingData[] RankingList = new ScrollController.RankingData[100];
		public static bool RankingDataAvailable;

		//初期化
		public void Awake ()
		{
			// A second copy, such as one created when a scene reloads, destroys itself so the
			// first instance stays.
			if (this != SingletonMonoBehaviour<GameData>.Instance) {
					Destroy (this.gameObject);
					return;
			}
			DontDestroyOnLoad (this.gameObject);
		}

		//ランキング格納の配列をクリアする関数
		public static void ClearRankingList ()
		{
			for (int i = 0; i < RankingList.Length; i++) {
					RankingList [i].Clear ();
			}
		}

		//ランキングに時間と名前を格納する
		public static void SetRankingList (int i, string name, int score)
		{
			// i must be 0 to 99.
			RankingList [i] = new ScrollController.RankingData (name, score);
		}

		//格納した配列を取得する
		public static ScrollController.RankingData[] GetRankingList ()
		{
			// Returns the shared array itself, so changes made by callers change the stored
			// ranking.
			return RankingList;
		}
}
