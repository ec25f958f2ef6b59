// Stand-in for the maker's framework (Garvevik): the framework's own server calls (sign-up, status
// check, player name, review URL), sent through ServerManager.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garvevik
{
	public class ServerAPI : MonoBehaviour
	{
		private const string SIGN_UP = "user/sign_up";
		private const string STATUS_CHECK = "user/status_check";
		private const string PLAYER_NAME = "user/player_name";
		private const string REVIEW_URL = "app/review_url";

		// On success the issued id is kept in SaveDataManager.user_id before response is called.
		public static void SignUp(ServerManager.Response response, ServerManager.ResponseOnError onError)
		{
			Send(SIGN_UP, ServerManager.GetCommonJsonDictionary(), (IDictionary jsonList) => {
				SaveDataManager.user_id = (string)jsonList["user_id"];
				if (response != null) {
					response(jsonList);
				}
			}, onError);
		}

		public static void StatusCheck(ServerManager.Response response, ServerManager.ResponseOnError onError)
		{
			Send(STATUS_CHECK, ServerManager.GetCommonJsonDictionary(), response, onError);
		}

		public static void PlayerName(string name, ServerManager.Response response, ServerManager.ResponseOnError onError)
		{
			IDictionary<string, object> json = ServerManager.GetCommonJsonDictionary();
			json.Add("name", name);
			Send(PLAYER_NAME, json, response, onError);
		}

		public static void GetReviewURL(ServerManager.Response response, ServerManager.ResponseOnError onError)
		{
			Send(REVIEW_URL, ServerManager.GetCommonJsonDictionary(), response, onError);
		}

		private static void Send(string path, IDictionary<string, object> json, ServerManager.Response response, ServerManager.ResponseOnError onError)
		{
			ServerManager.Instance.Request(ServerManager.GetApiURL(path), SaveDataManager.user_id, json, response, onError);
		}
	}
}
