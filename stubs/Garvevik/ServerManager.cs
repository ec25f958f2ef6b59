// Stand-in for the maker's framework (Garvevik): sends requests to the in-process server stand-in
// (stubs/GameServer) and answers the callbacks on a later frame, as over a network.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garvevik
{
	public class ServerManager : MonoBehaviour
	{
		public delegate void Response(IDictionary jsonList);
		public delegate void ResponseOnError(GarvevikWWWERROR err);

		private const string API_BASE_URL = "https://api.games.example/";
		private const string NETWORK_ERROR_MESSAGE = "Network error: the server could not be reached.";

		private static ServerManager instance;

		public static ServerManager Instance {
			get {
				if (instance == null) {
					GameObject go = new GameObject("ServerManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<ServerManager>();
				}
				return instance;
			}
		}

		public static string GetApiURL(string path) { return API_BASE_URL + path; }

		public static IDictionary<string, object> GetCommonJsonDictionary()
		{
			return new Dictionary<string, object> { { "app_version", Native.GetAppVersion() } };
		}

		public static string GetKiyakuURL() { return "https://games.example/terms"; }

		public static string GetCopyRightURL() { return "https://games.example/copyright"; }

		public void Request(string url, string userId, IDictionary<string, object> json, Response response, ResponseOnError onError)
		{
			StartCoroutine(coRequest(url, userId, json, response, onError));
		}

		private IEnumerator coRequest(string url, string userId, IDictionary<string, object> json, Response response, ResponseOnError onError)
		{
			yield return null;

			Dictionary<string, object> answer = null;
			GarvevikWWWERROR err = null;
			if (System.Environment.GetEnvironmentVariable("GAME_SERVER_OFFLINE") == "1") {
				err = new GarvevikWWWERROR { result_code = string.Empty, message = NETWORK_ERROR_MESSAGE, url_flg = false };
			}
			else {
				// The server stand-in is addressed by the path after the base URL.
				string path = url.StartsWith(API_BASE_URL) ? url.Substring(API_BASE_URL.Length) : url;
				try {
					answer = GameServer.Server.Handle(path, userId, json);
				}
				catch (GameServer.RefusedException e) {
					err = new GarvevikWWWERROR { result_code = e.ResultCode, message = e.Message, url_flg = false };
				}
			}

			if (err == null) {
				if (response != null) {
					response(answer);
				}
			}
			else if (onError != null) {
				onError(err);
			}
			else {
				Debug.Log("[server] " + url + " failed (" + err.result_code + "): " + err.message);
			}
		}
	}
}
