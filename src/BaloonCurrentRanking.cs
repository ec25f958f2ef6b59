/*
 * Pops up the player's ranking place when the better of the current score and the local high score
 * passes entries in GameData's ranking list. Start sets the starting place, or deactivates the
 * object when no ranking data exists. Update re-ranks every frame and hides the pop-up three
 * seconds after the last rise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaloonCurrentRanking : MonoBehaviour {

	//残り秒
	//毎フレームカウントダウン

	GameManager gameManager;
	GameObject ranking;
	Text rank;
	ScrollController.RankingData[] list;
	int highScore;
	int myRank;
	float time;
	bool hasRankList=false,showRanking=false;
	
	void Start () {

		gameManager=GameObject.FindWithTag("MainCamera").GetComponent<GameManager>();

		ranking=transform.FindChild("current_ranking").gameObject;
		rank   =ranking.transform.FindChild("Rank").GetComponent<Text>();

		if(GameData.RankingDataAvailable){
			list=GameData.GetRankingList();
			hasRankList=true;
			highScore=(int)SolbevioLocalData.high_score_local_0;
			myRank=GetMyRank();
		}else{
			this.gameObject.SetActive(false);
		}
	}

	void Update () {

		if(!hasRankList)return;

		//順位メソッド
		if(CheckRankUp()){
			myRank=GetMyRank();
			ShowRankup();
		}
		if(showRanking){
			time-=Time.deltaTime;
			if(time<=0.0f){
				HideRankUP();
			}
		}
	}

	/// <summary>
	/// Walks up from the last entry while entries score at or below the score. With scores 500,
	/// 300, 100 and a score of 350 it returns 2. A score below every entry returns the list length,
	/// and an empty list returns 0.
	/// </summary>
	int GetMyRank(){
		int r=list.Length;
		int score=gameManager.Score<highScore?highScore:gameManager.Score;
		for(int i=list.Length;i>0;i--){
			if(list[i-1].score<=score){
				r=i;
			}else{
				break;
			}
		}
		return r;
	}

	bool CheckRankUp(){
		bool up=false;
		if(GetMyRank()<myRank){
			up=true;
		}
		return up;
	}

	void ShowRankup(){
		time=3.0f;
		showRanking=true;
		ranking.SetActive(true);
		rank.text="<size=28px>" + myRank.ToString() + "</size><size=26px>位</size>";
	}

	void HideRankUP(){
		time=0.0f;
		showRanking=false;
		ranking.SetActive(false);

	}
}
