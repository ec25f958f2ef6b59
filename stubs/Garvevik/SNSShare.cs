// Stand-in for the maker's framework (Garvevik): sharing to social apps; prints what would be shared.
using UnityEngine;

namespace Garvevik
{
	public class SNSShare
	{
		private static SNSShare instance;

		public static SNSShare GetInstance()
		{
			if (instance == null) {
				instance = new SNSShare();
			}
			return instance;
		}

		public void TwitterShareWithImage(string message, string url, string tags, string imagePath)
		{
			EnginePlayer.Print("[share] " + message + " | " + url + " | tags: " + tags + " | image: " + imagePath);
		}

		public void LineShare(string message, string url)
		{
			EnginePlayer.Print("[share] " + message + " | " + url);
		}
	}
}
