// Engine stand-in: application, screen, device, player preferences and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Application
	{
		static string dataFolder;
		public static bool isPlaying = true, isEditor;
		public static string version = "1.0", bundleIdentifier = "com.deadzone.game";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// Taken from an environment variable, else a folder in the user profile, instead of
		/// Unity's per-platform app folder; the folder is created on first read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Environment.GetEnvironmentVariable("DEADZONE_DATA");
					if (string.IsNullOrEmpty(dataFolder)) dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".deadzone");
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
		}
		/// <summary>
		/// Only logs the address, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only sets a flag on Engine, while Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920, sleepTimeout = SleepTimeout.SystemSetting;
		public static float dpi = 420;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		static string deviceId;
		public static bool supportsGyroscope = true;
		public static int systemMemorySize = 3072, supportedRenderTargetCount = 8;
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
		/// <summary>
		/// A random id kept in the data folder, not one derived from the device as in Unity.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId != null) return deviceId;
				string file = Path.Combine(Application.persistentDataPath, "DeviceId");
				if (File.Exists(file)) deviceId = File.ReadAllText(file).Trim();
				if (string.IsNullOrEmpty(deviceId))
				{
					deviceId = Guid.NewGuid().ToString("N");
					File.WriteAllText(file, deviceId);
				}
				return deviceId;
			}
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null) prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return prefs;
			}
		}
		static string Get(string key, char type) { string v; return Prefs.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null; }
		/// <summary>
		/// Every Set rewrites the whole file at once, while Unity holds changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, char type, string value) { Prefs[key] = type + value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
		public static void SetString(string key, string value) { Set(key, 's', value); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Prefs)); }
	}

	public static class Debug
	{
		static void Write(string kind, object message) { Console.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString().Replace("\r", "").Replace('\n', ' '))); }
		public static void Log(object message) { Write("Log", message); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception.GetType().Name + ": " + exception.Message + " " + FirstFrame(exception)); }
		static string FirstFrame(Exception e) { string s = e.StackTrace ?? ""; int i = s.IndexOf('\n'); return (i < 0 ? s : s.Substring(0, i)).Trim(); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }
	}
}
