// Stand-in for the maker's framework (Garvevik): saved data, kept in PlayerPrefs so that it survives a restart.
using UnityEngine;

namespace Garvevik
{
	public class SaveDataManager
	{
		private const string USER_ID_KEY = "GARVEVIK_USER_ID";

		// The id the server issued at sign-up; empty until then.
		public static string user_id {
			get { return PlayerPrefs.GetString(USER_ID_KEY, string.Empty); }
			set { PlayerPrefs.SetString(USER_ID_KEY, value); }
		}

		public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

		// A bool is kept as the int 1 or 0.
		public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

		public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

		public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
	}
}
