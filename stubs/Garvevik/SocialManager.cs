// Stand-in for the maker's framework (Garvevik): achievement reports, passed to the active social platform.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Garvevik
{
	public class SocialManager
	{
		private static SocialManager instance;

		public static SocialManager Instance {
			get {
				if (instance == null) {
					instance = new SocialManager();
				}
				return instance;
			}
		}

		public void ReportProgress(string id, double progress, System.Action<bool> callback)
		{
			Social.ReportProgress(id, progress, callback);
		}
	}
}
