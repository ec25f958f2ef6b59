// Stand-in for the maker's framework (Garvevik): the phone's ringer and headset state. Here the phone
// is never silent and has no headset, so the listeners are never called.
using UnityEngine;

namespace Garvevik
{
	public class MuteModeListener : MonoBehaviour
	{
		public enum SoundMode { Normal, Vibrate, Silent }
		public enum HeadsetMode { Unplugged, Plugged }
		public enum AudioDevice { None, WiredHeadset, Bluetooth }

		public void registerRingerModeChangeListener(System.Action<SoundMode> listener)
		{
		}

		public void registerHeadsetModeChangeListener(System.Action<HeadsetMode> listener)
		{
		}

		public static bool CheckSilentMode()
		{
			return false;
		}

		public static AudioDevice CheckHeadsetMode()
		{
			return AudioDevice.None;
		}
	}
}
