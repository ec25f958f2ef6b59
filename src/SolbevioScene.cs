using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Garvevik;

/// <summary>
/// Base of the scene controllers (TitleController, GameManager). Holds what PopupManager reads from
/// the current scene and the sign-up callbacks that end the waits on GameData.signUpDone or
/// SolbevioServerAPI.signUpError.
/// </summary>
public class SolbevioScene : MonoBehaviour {

	public enum SCENE_ID {
		TITLE = 0,
		TREASURE,
	};

	public SCENE_ID SceneID;
	public int Score;
	public bool pause;
	public PopupManager popupMan;
	public string ScreenShotFileName;

	// プレイヤーIDの表示先
	public Text UserIdText;

	protected Indicator indicator;

	public virtual void Awake() {
		// インジケータ
		GameObject goIndicator = GameObject.Find("Indicator");
		if (goIndicator != null) {
			indicator = goIndicator.GetComponent<Indicator>();
		}
	}

	public virtual void Update() {
	}

	public virtual void OnApplicationPause(bool pause) {
	}

	public virtual void OnApplicationFocus(bool focusStatus) {
	}

	/// <summary>
	/// Android 戻るキー. null clears the action.
	/// </summary>
	public void SetAndroidBackKeyEvent(Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback e) {
		SingletonMonoBehaviour<GarvevikSystem>.Instance.SetAndroidBackKeyAction(e);
	}

	public void SetIdText(string id) {
		if (UserIdText == null) {
			return;
		}
		UserIdText.text = id;
	}

	/// <summary>
	/// 通信応答 - SignUp
	/// </summary>
	public void OnSignUp(IDictionary jsonList) {
		OnSignUpResult("OnSignUp", jsonList);
	}

	/// <summary>
	/// 通信応答 - StatusCheck
	/// </summary>
	public void OnStatusCheck(IDictionary jsonList) {
		OnSignUpResult("OnStatusCheck", jsonList);
	}

	/// <summary>
	/// Only result_code "0" counts as success. Either flag ends the callers' waits.
	/// </summary>
	private void OnSignUpResult(string name, IDictionary jsonList) {
		if (jsonList != null && "0".Equals(System.Convert.ToString(jsonList["result_code"]))) {
			UnityEngine.Debug.Log("[solbevio: ] " + name + "() user_id: " + SaveDataManager.user_id);
			SingletonMonoBehaviour<GameData>.Instance.signUpDone = true;
			SetIdText(SaveDataManager.user_id);
		}
		else {
			// エラー
			UnityEngine.Debug.Log("[solbevio: ] " + name + "() error");
			SolbevioServerAPI.signUpError = true;
		}
	}
}
