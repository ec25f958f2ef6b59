/*
 * Writes the screen size and the local scales of the TitleScene and Canvas objects into this
 * object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour {

	Text console;
	Transform titleScene;
	Transform canvas;

	void Start () {
	
		console = GetComponent<Text>();
		titleScene=GameObject.Find("TitleScene").transform;
		canvas  =GameObject.Find("Canvas").transform;
	}
	
	void Update () {
		console.text = "w = " + Screen.width +
						"\nh = " + Screen.height +
						"\nTitleScene scale = (" + titleScene.localScale.x + "," + titleScene.localScale.y + ")" +
						"\nCanvas scale = (" + canvas.localScale.x + "," + canvas.localScale.y + ")" ;
	}
}
