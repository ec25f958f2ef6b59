// Stand-in for the maker's framework (Garvevik): the per-scene system object; runs the back-key action
// when the phone's back key (Escape) goes down.
using UnityEngine;

namespace Garvevik
{
	public class GarvevikSystem : MonoBehaviour
	{
		public static bool UseSoundManager = true;

		private AndroidBackKeyEvent.AndroidBackKeyCallback backKeyAction;

		// One action at a time; null clears it.
		public void SetAndroidBackKeyAction(AndroidBackKeyEvent.AndroidBackKeyCallback action)
		{
			backKeyAction = action;
		}

		void Update()
		{
			if (backKeyAction != null && Input.GetKeyDown(KeyCode.Escape)) {
				backKeyAction();
			}
		}
	}
}
