// Stand-in for the ad and analytics plugin: prints the ads a phone would show.
using UnityEngine;

public static class OmotePlugin
{
	private static string installId = string.Empty;

	public static void SetDebugMode(bool debugMode)
	{
	}

	public static void SendConversion(string viewerId)
	{
	}

	// After the first session is sent, the plugin knows this install's id.
	public static void SendSession()
	{
		if (installId.Length == 0) {
			installId = System.Guid.NewGuid().ToString();
		}
	}

	public static string GetInstallIdLocal()
	{
		return installId;
	}

	public static AdViewPromise ShowAdAutoSize(string type, string position, int a, int b)
	{
		EnginePlayer.Print("[ad] " + type + (string.IsNullOrEmpty(position) ? "" : " " + position) + " shown");
		return new AdViewPromise(type);
	}
}
