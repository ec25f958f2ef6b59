using UnityEngine;

/// <summary>
/// Draws an immediate mode text field each GUI event and stores the typed name in UserName, limited
/// to 5 characters.
/// </summary>
public class UserNameInput : MonoBehaviour {

	public	string	UserName = string.Empty;

	private	GUIStyle	style1;

	void Start () {
		style1 = new GUIStyle();
		style1.fontSize = 50;
	}

	void OnGUI () {

		// The field's top-left corner sits at half the screen width and 41/64 of the screen
		// height, with a 200 by 60 size.
		Rect rect = new Rect(Screen.width/2, Screen.height*41/64, 200, 60);
		UserName = GUI.TextField(rect, UserName , 5, style1 );
	}

	void Update () {

	}
}
