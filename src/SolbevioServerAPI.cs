/*
 * Static wrappers that send sign-up, status check, score sending and ranking download through
 * ServerAPI and ServerManager, plus error dialogs and the loading indicator. SignUp and
 * StatusCheck clear signUpError and pass OnErrorSignUp, which shows the message and leaves the
 * flag true once it runs. SendScore and GetRanking build the endpoint URL and the common JSON body
 * and send it with SaveDataManager's user_id. They then pass the reply dictionary to the response
 * callback unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garvevik;
using Debug = UnityEngine.Debug;

public class SolbevioServerAPI : ServerAPI {
	public GarvevikWWWERROR mGarvevikWWWError;
	private static string SEND_SCORE = "ranking/send_score";
	private static string GET_LIST   = "ranking/get_list";

	/**
	 * ID発行APIのラッパー
	 *
	 * @param response リスポンス
	 */
	public static bool signUpError = false;
	public static void SignUp(ServerManager.Response response){
		signUpError = false;
		ServerAPI.SignUp(response, OnErrorSignUp);
	}

	public static void StatusCheck(ServerManager.Response response){
		signUpError = false;
		ServerAPI.StatusCheck(response, OnErrorSignUp);
	}

	/// <summary>ID発行のOnError</summary>
	public static void OnErrorSignUp(GarvevikWWWERROR err) {
		// アラートを表示
		ShowDialog(err.message);
		Debug.Log(err.message);
		signUpError = true;
	}

	/// <summary>StatusCheckのOnError</summary>
	public void OnError_StatusCheck(GarvevikWWWERROR err) {
		// When url_flg is set, shows a two-button dialog that names CB_OnError_StatusCheck on this
		// object, and keeps err so that method can read its URL later.
		if (err.url_flg) {
			Native.ShowDialogWithOKCacelCustomButtonLabel(string.Empty, err.message, this.gameObject, "CB_OnError_StatusCheck", err.url_button, err.cancel_button);
			mGarvevikWWWError = err;
		} else {
			// アラートを表示
			ShowDialog(err.message);
		}
		Debug.Log(err.message);
		signUpError = true;
	}

	/// <summary>StatusCheckのNativeButton</summary>
	public void CB_OnError_StatusCheck(string param) {
		// Only the reply "1" with a non-empty stored URL opens the browser; any other reply does
		// nothing.
		if ("1".Equals(param)) {
			if (!string.IsNullOrEmpty(mGarvevikWWWError.url)) {
				Application.OpenURL(mGarvevikWWWError.url);
			}
		}
	}

	/// <summary>
	/// スコア送信
	/// </summary>
	public static void SendScore(int score, ServerManager.Response response, ServerManager.ResponseOnError onError = null) {
		string url = ServerManager.GetApiURL(SEND_SCORE);
		IDictionary<string, object> jsonDict = ServerManager.GetCommonJsonDictionary();
		// The score goes into the body as a string, so 1200 is sent as "1200".
		jsonDict.Add ("score", score.ToString());
		ServerManager.Instance.Request(url, (string)SaveDataManager.user_id, jsonDict,
			(IDictionary jsonlist) => {
				response(jsonlist);
		},  onError);
	}
	
	/// <summary>
	/// ランキング取得
	/// </summary>
	public static void GetRanking(ServerManager.Response response, ServerManager.ResponseOnError onError = null) {
		string url = ServerManager.GetApiURL(GET_LIST);
		IDictionary<string, object> jsonDict = ServerManager.GetCommonJsonDictionary();
		ServerManager.Instance.Request(url, (string)SaveDataManager.user_id, jsonDict,
			(IDictionary jsonlist) => {
				response(jsonlist);
		}, onError);
	}

	/// <summary>
	/// 共通ダイアログ
	/// </summary>
	public static void ShowDialog(string message) {
		Native.ShowDialog("Error", message, null, string.Empty);
	}

	public static void IndicatorOn() {
		GameObject goIndicator = GameObject.Find("Indicator");
		// Does nothing when there is no object named Indicator or when that object has no
		// Indicator component.
		Indicator indicator = (goIndicator != null) ? goIndicator.GetComponent<Indicator>() : null;
		if (indicator != null) {
			indicator.On();
		}
	}

	public static void IndicatorOff(){
		GameObject goIndicator = GameObject.Find("Indicator");
		Indicator indicator = (goIndicator != null) ? goIndicator.GetComponent<Indicator>() : null;
		if (indicator != null) {
			indicator.Off();
		}
	}
}
