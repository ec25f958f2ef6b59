/*
 * Shows the five stored local high scores on a board of digit images and returns to the title
 * scene when the title button is pressed. Start places the title button, hides every digit image,
 * then reads the five scores and turns on the images for each nonzero score. Each board child
 * "No1" to "No5" holds place children "100", "10" and "1", and each place has images named
 * "score_num" plus a digit. Update polls the button's push flag each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankingManager : MonoBehaviour {

	private GameObject titleButton;

	/// <summary>
	/// Board objects for ranks 1 to 5, found as children "No1" to "No5" in Start.
	/// </summary>
	private GameObject[] scoreNo = new GameObject[5];

	// Local Hi Score
	private int[] highScore = new int[5] {0,0,0,0,0};
	private ButtonPush titleButtonScript;

	private static Dictionary<string, int> gd;

	private enum SCORENUM_TYPE {
		NUM_100 = 0,
		NUM_010,
		NUM_001,
		SCORENUM_TYPE_NUM,
	};

	private const string NUM_OBJ_100 = "100";
	private const string NUM_OBJ_10  = "10";
	private const string NUM_OBJ_1   = "1";
	private const string NUM_OBJ_CHILD_PREFIX = "score_num";
	private const string NUM_OBJ_NO_PREFIX    = "No";


	void Start () {

		Garvevik.Debug.Log ("[Solbevio: ] RankingManager.Start()");


		titleButton = GameObject.Find("TitleButton").gameObject;

		// The viewport point (1,1) is the camera's top-right corner in world space; the button's x
		// is set to the negated corner x plus 7.5, while y and z stay as they were.
		Vector2 min2 = Camera.main.ViewportToWorldPoint(new Vector2(1,1));
		titleButton.transform.position = new Vector3(-min2.x+7.5f,titleButton.transform.position.y,titleButton.transform.position.z);

		// Gameオブジェクト足切り
		SetDisableScore();

		titleButtonScript = titleButton.GetComponent<ButtonPush>();

		ObscuredInt[] high_score =  	{
			SolbevioLocalData.high_score_local_0,
			SolbevioLocalData.high_score_local_1,
			SolbevioLocalData.high_score_local_2,
			SolbevioLocalData.high_score_local_3,
			SolbevioLocalData.high_score_local_4,
		};

		Garvevik.Debug.Log ("[Solbevio: ] High Score Data");
		for(int i = 0; i < high_score.Length; i++){

			// Board names and ranks are one-based, so array slot 0 maps to "No1".
			int arrayNo = i+1;

			scoreNo [i] = transform.FindChild(NUM_OBJ_NO_PREFIX + arrayNo).gameObject;
			highScore[i] = high_score[i];
			Garvevik.Debug.Log ("[Solbevio: ] " + arrayNo + ":" + highScore[i]);

			// ハイスコア表示
			SetScore (i + 1, (int)highScore[i]);
		}
	}


	// ランキングの表示
	private void SetScore(int rankNo, int scoreNum){

		// ハイスコアの初期値が0だから、出力回避
		if (scoreNum == 0) {
			// A score of 0 leaves its board fully hidden, since SetDisableScore has already turned
			// off every digit.
			return;
		}

		// ハイスコアを分解する
		string[] num = new string[3];
		string scoreText = string.Empty;
		// Splits the last three decimal digits: for 305, (305%1000)/100 is 3, (305%100)/10 is 0
		// and (305%10)/1 is 5, giving "3","0","5"; a score of 1234 would give "2","3","4".
		int radix = 1000;
		for(int i = 0; i < (int)SCORENUM_TYPE.SCORENUM_TYPE_NUM; i++){
			
			// ハイスコアを単純に分解
			num[i] = ((scoreNum % radix) / (radix / 10)).ToString ();
			scoreText += num[i];
			radix /= 10;
			
			// 全て分解したら終了
			if( radix == 0){
				break;
			}
		}

		Garvevik.Debug.Log ("[Solbevio: ] Rank: " + rankNo + " " + scoreText);
		
		// ステージクリアボードの検索
		for(int boardNoTmp = 0; boardNoTmp < this.transform.childCount; boardNoTmp++){
			Transform boardTr = this.transform.GetChild(boardNoTmp);
			
			// ランキング位置の検索
			if( boardTr.name != NUM_OBJ_NO_PREFIX + rankNo.ToString()){
				continue;
			}
			
			// 検索したボードから、分解したスコアの位置に画像を設定していく
			for(int scoreTypeNo = 0; scoreTypeNo < boardTr.transform.childCount; scoreTypeNo++){
				
				string setScoreNum = string.Empty;		// 設定する値
				Transform imageScoreTr = boardTr.transform.GetChild(scoreTypeNo);
				Garvevik.Debug.Log ("[Solbevio: ] Now Search : " + boardTr.name + "." + imageScoreTr.name);
				switch( imageScoreTr.name ){
				case NUM_OBJ_100:
					setScoreNum = num[0];
					// This continue skips to the next place child, so a zero hundreds digit shows
					// no image there.
					if( num[0] == "0"){ continue; }
					break;
				case NUM_OBJ_10:
					setScoreNum = num[1];

					// 10の位が0で、尚且つ100の位がある場合は、0を入れておく
                    if (num[0] != "0" && num[1] == "0"){
						// A zero tens digit under a nonzero hundreds digit needs a visible zero,
						// e.g. the middle 0 of 305, which is shown here before the continue below
						// skips the general step.
						Transform num0Tr = imageScoreTr.transform.FindChild("score_num0");
						num0Tr.gameObject.SetActive( true );
					}
					if( num[1] == "0"){ continue; }
					break;
				case NUM_OBJ_1:
					setScoreNum = num[2];

					// 上の位がある場合は、1の位に「0」を入れておく
					if(num[0] != "0" || num[1] != "0"){
						// Any nonzero higher digit makes a trailing zero visible, so 50 shows "5"
						// then "0".
						Transform num0Tr = imageScoreTr.transform.FindChild("score_num0");
						num0Tr.gameObject.SetActive( true );
					}
					// A nonzero ones digit hides that zero again, so its own digit image is the
					// only one shown in that place.
					if(num[2] != "0"){
						Transform num0Tr = imageScoreTr.transform.FindChild("score_num0");
						num0Tr.gameObject.SetActive( false );
					}

					if( num[2] == "0"){ continue; }
					break;
				default:
					
					break;
				}

				// ランキングの表示設定
				bool bIsActive = setScoreNum != string.Empty;
				Transform setNumTr = imageScoreTr.transform.FindChild(NUM_OBJ_CHILD_PREFIX + setScoreNum);
				setNumTr.gameObject.SetActive(bIsActive);
			}
		}
	}

	// Gameオブジェクトを非表示にする
	private void SetDisableScore(){

		// Walks every board, place and digit image under this object and turns each one off, so
		// SetScore only has to turn the needed ones on.
		for(int boardNoTmp = 0; boardNoTmp < this.transform.childCount; boardNoTmp++){
			Transform boardTr = this.transform.GetChild(boardNoTmp);
			for(int scoreTypeNo = 0; scoreTypeNo < boardTr.transform.childCount; scoreTypeNo++){
				Transform imageScoreTr = boardTr.transform.GetChild(scoreTypeNo);

				// 対象となるスコアの位を非表示にしておく
				for(int numTypeNo = 0; numTypeNo < imageScoreTr.transform.childCount; numTypeNo++){
					Transform numTr = imageScoreTr.transform.GetChild(numTypeNo);
					numTr.gameObject.SetActive(false);
				}
			}
		}
	}

	void Update () {

		// Polled each frame; when the title button reports a push, the "title" scene is loaded.
		if (titleButtonScript && titleButtonScript.push) {
			Application.LoadLevel("title");
		}

	}
}
