/*
 * Debug panel that pauses the game while it is open. Its public methods raise the score, the saved
 * play count or the player's throw total by a given amount. The labels are refreshed on opening
 * and after each count change, and the score goes through AddScore and then UpdateScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour {

	public Text playNum;
	public Text treasureNum;

	GameManager gameManager;
	GameObject panel;
	Text debugButtonText;


	bool showDebugMenu=false;

	void Start () {
	
		showDebugMenu=false;
		gameManager=GameObject.FindWithTag("MainCamera").GetComponent<GameManager>();
		panel=transform.FindChild("Panel").gameObject;
		debugButtonText=transform.FindChild("DebugButton/Text").GetComponent<Text>();

	}
	
	void Update () {
	
	}

	public void SwitchDebugMenu(){

		showDebugMenu=!showDebugMenu;

		if(showDebugMenu){
			gameManager.pause=true;
			debugButtonText.text="Close";
			UpdateLabel();
		}else{
			gameManager.pause=false;
			debugButtonText.text="Debug";
		}

		panel.SetActive(showDebugMenu);
	}
	
	public void PlusScore(int plus){
		gameManager.AddScore(plus);
		gameManager.UpdateScore();
	}

	public void PlusPlayNum(int plus){
		// The += reads the saved count and writes the sum back through the property setter.
		SolbevioLocalData.play_num+=plus;
		UpdateLabel();
	}

	public void PlusTreasureNum(int plus){
		gameManager.controllPlayer.throwingNumTotal+=plus;
		UpdateLabel();
	}

	void UpdateLabel(){
		playNum    .text=SolbevioLocalData.play_num.ToString() + "回";
		treasureNum.text=gameManager.controllPlayer.throwingNumTotal.ToString() + "回";
	}
}
