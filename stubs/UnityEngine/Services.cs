// Stand-in for the game engine (UnityEngine): the application, input, time, saved preferences,
// resources and the phone's file system as the scripts ask for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		// A blank 1x1 PNG stands in for the captured screen.
		const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

		/// <summary>
		/// Always reports Android, unlike Unity, which reports the platform the game actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) { EnginePlayer.pendingScene = name; }
		public static void OpenURL(string url) { EnginePlayer.Print("[open] " + url); }
		public static void Quit()
		{
			EnginePlayer.Print("[quit]");
			EnginePlayer.quitRequested = true;
		}
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankPng));
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, unlike Unity, which reports the real screen or window.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel
		{
			get
			{
				const string product = "/sys/devices/virtual/dmi/id/product_name";
				return File.Exists(product) ? File.ReadAllText(product).Trim() : Environment.MachineName;
			}
		}
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty); }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static bool mouseUp;

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>
		/// Any button other than 0 always gives false here, unlike Unity, which tracks each mouse
		/// button.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static Vector3 mousePosition { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { EnginePlayer.Print(Convert.ToString(message)); }
		public static void LogWarning(object message) { EnginePlayer.Print("[warning] " + message); }
		public static void LogError(object message) { EnginePlayer.Print("[error] " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }
		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return prefs;
			}
		}
		/// <summary>
		/// Every set writes the file at once, unlike Unity, which holds changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Prefs[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key)
		{
			if (Prefs.Remove(key)) Save();
		}
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}

	public static class Resources
	{
		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>
		/// The untyped overload always loads an AudioClip here, unlike Unity, which returns
		/// whatever asset lies at the path.
		/// </summary>
		public static Object Load(string path) { return Load(path, typeof(AudioClip)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Load(string path, Type type)
		{
			string file = Path.Combine(Folder, path + (type == typeof(AudioClip) ? ".wav" : ".json"));
			if (!File.Exists(file)) return null;
			if (type == typeof(AudioClip)) return LoadWav(file, path);
			var asset = (Object)Activator.CreateInstance(type);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (doc.RootElement.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(asset, v.Deserialize(f.FieldType));
				}
			}
			return asset;
		}

		// The clip's length comes from the header: the data chunk's size over the bytes a second.
		static AudioClip LoadWav(string file, string path)
		{
			using (var reader = new BinaryReader(File.OpenRead(file)))
			{
				reader.ReadBytes(12);
				int byteRate = 0;
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					string id = new string(reader.ReadChars(4));
					int size = reader.ReadInt32();
					if (id == "data") return new AudioClip { name = Path.GetFileName(path), length = byteRate == 0 ? 0f : (float)size / byteRate };
					byte[] chunk = reader.ReadBytes(size);
					if (id == "fmt ") byteRate = BitConverter.ToInt32(chunk, 8);
				}
			}
			return null;
		}
	}

	// Only "android.os.StatFs" is asked for: it answers from this machine's real free space.
	public class AndroidJavaObject
	{
		const int BlockSize = 4096;
		readonly long free;

		public AndroidJavaObject(string className, params object[] args)
		{
			string path = Path.GetFullPath((string)args[0]);
			DriveInfo drive = DriveInfo.GetDrives().Where(d => path.StartsWith(d.RootDirectory.FullName)).OrderByDescending(d => d.RootDirectory.FullName.Length).First();
			free = drive.AvailableFreeSpace;
		}

		public T Call<T>(string methodName)
		{
			long value = methodName == "getBlockSize" ? BlockSize : Math.Min(free / BlockSize, int.MaxValue);
			return (T)Convert.ChangeType(value, typeof(T));
		}
	}
}
