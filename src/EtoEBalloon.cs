/*
 * Shrinks this balloon once, at start, when its world width exceeds the game_screen width. It
 * scales the balloon uniformly by the ratio of the two widths and moves it right by half the width
 * removed. For example, a screen of 600 and a balloon of 800 give a scale of 0.75 and a shift of
 * 100.
 */
using UnityEngine;

public class EtoEBalloon : MonoBehaviour {

	//ゲーム画面の横幅
	public float gamescreenL=0.0f;
	//バルーンテキストの横幅
	public float baloonWidth=0.0f;
	//バルーンテクスチャ
	GameObject baloon;


	void Start () {

		//ゲーム画面の横幅を取得
		Vector3[] corners1=new Vector3[4];
		var gamescreen=GameObject.Find("game_screen");
		gamescreen.GetComponent<RectTransform>().GetWorldCorners(corners1);
		gamescreenL=corners1[2].x - corners1[0].x;

		//バルーンの横幅を取得し
		Vector3[] corners2=new Vector3[4];
		this.gameObject.GetComponent<RectTransform>().GetWorldCorners(corners2);
		baloonWidth=corners2[2].x - corners2[0].x;

		//横幅がゲーム画面を越えていたら
		//その分バルーンのサイズ、位置を変えていく
		if(gamescreenL<baloonWidth){

			float magni=gamescreenL / baloonWidth;
			float diff=(float)(baloonWidth * (1.0f - magni)) / 2.0f;

			this.transform.localScale   =new Vector3(magni,magni,0.0f);
			this.transform.localPosition=new Vector3(this.transform.localPosition.x + diff,this.transform.localPosition.y,0.0f);
		}


	}
	
	void Update () {
	
	}
}
