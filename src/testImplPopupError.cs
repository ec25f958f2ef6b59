/*
 * On start, copies the title, body text, button set type, button labels and button bases set in
 * the inspector onto the PopupErrorController of the assigned popup object.
 */
using UnityEngine;

public class testImplPopupError : MonoBehaviour {
	public string					edit_strTitle           ;//タイトル設定
	public string					edit_strSentence        ;//本文設定
	public PopupErrorController.E_BTN_SET_TYPE	edit_typeButtonSet      ;//ボタンの種類設定
	public string[]					edit_strBtnLabelTbl     ;//ボタン文言設定
	public ButtonTextLabelSet.E_BASE_TYPE[] 		edit_typeBtnBaseTbl     ;//ボタンベース種類設定
	public GameObject					edit_goPopupError       ;//PopupErrorオブジェクト

	// Use this for initialization
	void Start () {
		PopupErrorController r_popupController = edit_goPopupError.GetComponent<PopupErrorController>();
		// If the assigned object has no PopupErrorController, nothing is set.
		if(r_popupController == null)
		{
			return;
		}

		r_popupController.SetTitle (edit_strTitle);
		r_popupController.SetSentence (edit_strSentence);
		r_popupController.SetType (edit_typeButtonSet);
		// The same button set type is passed with the labels and bases.
		r_popupController.SetButtonText (edit_typeButtonSet,edit_strBtnLabelTbl);
		r_popupController.SetButtonBase (edit_typeButtonSet,edit_typeBtnBaseTbl);
	}





	// Update is called once per frame
	void Update () {
	
	}
}
