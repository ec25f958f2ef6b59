// Stand-in for the maker's framework (Garvevik): the phone's native dialogs and app version. A dialog
// prints one line and waits for the user's `answer N`, which goes to the named callback by SendMessage.
using UnityEngine;

namespace Garvevik
{
	public static class Native
	{
		public static void ShowDialog(string title, string message, GameObject target, string callback)
		{
			Show(title, message, "1=OK", target, callback);
		}

		public static void ShowDialogWithOKCannback(string title, string message, GameObject target, string callback)
		{
			Show(title, message, "1=OK", target, callback);
		}

		public static void ShowDialogWithOKCacel(string title, string message, GameObject target, string callback)
		{
			Show(title, message, "1=OK 0=Cancel", target, callback);
		}

		public static void ShowDialogWithOKCacelCustomButtonLabel(string title, string message, GameObject target, string callback, string okLabel, string cancelLabel)
		{
			Show(title, message, "1=" + okLabel + " 0=" + cancelLabel, target, callback);
		}

		public static string GetAppVersion()
		{
			return "1.0.0";
		}

		private static void Show(string title, string message, string buttons, GameObject target, string callback)
		{
			EnginePlayer.Print("[dialog] " + OneLine(title) + " | " + OneLine(message) + " | " + buttons);
			EnginePlayer.Ask((string answer) => {
				if (target != null && !string.IsNullOrEmpty(callback)) {
					target.SendMessage(callback, answer);
				}
			});
		}

		private static string OneLine(string text)
		{
			return (text ?? string.Empty).Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
		}
	}
}
