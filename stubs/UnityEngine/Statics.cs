// Stand-in for Unity's static services (the engine can't run here): Time (fixed 1/30 s frames),
// Screen (960x640, 326 dpi), SystemInfo (device id from env SS2_DEVICE_ID, a gyroscope with
// SS2_GYROSCOPE=1), Application (OpenURL is logged), Debug (lines go to EngineHost.Log), Handheld,
// Resources (blank placeholder assets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal const float FixedStep = 1f / 30f;
		internal static float now;
		internal static int frame;
		public static float time { get { return now; } }
		public static float deltaTime { get { return FixedStep; } }
		public static float unscaledDeltaTime { get { return FixedStep; } }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 326f; } }
		public static bool lockCursor { set { } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { string id = Environment.GetEnvironmentVariable("SS2_DEVICE_ID"); return string.IsNullOrEmpty(id) ? "device-1" : id; }
		}
		public static bool supportsGyroscope { get { return Input.Setting("SS2_GYROSCOPE"); } }
		public static bool supportsVibration { get { return true; } }
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log.Add(Text(message)); }
		public static void LogError(object message) { EngineHost.Log.Add("Error: " + Text(message)); }
		public static void LogException(Exception exception)
		{
			LogError(exception.GetType().FullName + ": " + exception.Message + "\n" + exception.StackTrace);
		}
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	// Blank placeholder assets, one per path and type (a GameObject is a prefab outside the scene).
	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Texture2D)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (loaded.TryGetValue(key, out found)) return found;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
				found = SceneStandIn.Prefab(name);
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				found = SceneStandIn.Prefab(name).GetComponent(systemTypeInstance);
			else
				found = SceneStandIn.Asset(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance, name);
			loaded[key] = found;
			return found;
		}
	}
}
