// Stand-in for the engine's services (time, input, application, screen, log, saved prefs and
// resources): plain replacement so the game scripts run here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> queued_ = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down_ = new HashSet<KeyCode>();
		internal static void Queue(KeyCode key) { queued_.Add(key); }
		internal static void Next()
		{
			down_.Clear();
			down_.UnionWith(queued_);
			queued_.Clear();
		}
		public static bool GetKeyDown(KeyCode key) { return down_.Contains(key); }
	}

	public enum SystemLanguage { English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, Unknown = 42 }

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate;
		public static void LoadLevelAsync(string name) { Engine.pendingLoad_ = name; }
		public static void Quit() { Engine.Quitting = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values here, whatever the window. In Unity, Screen.width and
		/// Screen.height give the current screen or window size in pixels.
		/// </summary>
		public static int width { get { return 568; } }
		public static int height { get { return 320; } }
		public static ScreenOrientation orientation;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown;
	}

	public static class QualitySettings
	{
		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		/// <summary>
		/// This is always level 3 here. Unity gives the index of the current quality level.
		/// </summary>
		public static int GetQualityLevel() { return 3; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		const string sFile_ = "PlayerPrefs.txt";
		static Dictionary<string, object> values_;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values_ != null) return values_;
				values_ = new Dictionary<string, object>();
				if (!File.Exists(sFile_)) return values_;
				foreach (string line in File.ReadAllLines(sFile_))
				{
					string[] part = line.Split(new[] { '\t' }, 3);
					if (part.Length < 3) continue;
					string value = Uri.UnescapeDataString(part[2]);
					if (part[1] == "i") values_[part[0]] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (part[1] == "f") values_[part[0]] = float.Parse(value, CultureInfo.InvariantCulture);
					else values_[part[0]] = value;
				}
				return values_;
			}
		}

		static T Get<T>(string key, T fallback)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : fallback;
		}
		public static int GetInt(string key, int fallback = 0) { return Get(key, fallback); }
		public static float GetFloat(string key, float fallback = 0) { return Get(key, fallback); }
		public static string GetString(string key, string fallback = "") { return Get(key, fallback); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(pair.Key + "\t" + kind + "\t" + Uri.EscapeDataString(value));
			}
			File.WriteAllLines(sFile_, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }
	public class Texture2D : Object { }
	public class RuntimeAnimatorController : Object { }

	public static class Resources
	{
		// Data files come from Resources/ beside the assemblies; prefabs from those the host
		// registered; art and sound that this checkout lacks are blank placeholders.
		public static T Load<T>(string path) where T : Object
		{
			Type t = typeof(T);
			if (t == typeof(TextAsset))
			{
				// Only a file with the .xml extension under this folder is found here. Unity's
				// Resources.Load finds a TextAsset from other text file types too.
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
				if (!File.Exists(file)) return null;
				return (T)(Object)new TextAsset { name = Name(path), text = File.ReadAllText(file) };
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				foreach (KeyValuePair<string, GameObject> prefab in Engine.prefabs_)
					if (prefab.Key == path) return t == typeof(GameObject) ? (T)(Object)prefab.Value : prefab.Value.transform.GetComponent<T>();
				return null;
			}
			// A missing sprite, texture, clip or other asset gives a fresh blank object here,
			// named after the path. Unity's Resources.Load gives null for a path that has no
			// asset. Each blank AudioClip lasts one second.
			T blank = t == typeof(AudioClip) ? (T)(Object)new AudioClip(1) : (T)Activator.CreateInstance(t, true);
			blank.name = Name(path);
			return blank;
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			if (typeof(T) != typeof(GameObject)) return new T[] { Load<T>(folder) };
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, GameObject> prefab in Engine.prefabs_)
				if (prefab.Key.StartsWith(folder + "/")) found.Add((T)(Object)prefab.Value);
			return found.ToArray();
		}

		/// <summary>
		/// This does nothing here.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static string Name(string path) { return path.Substring(path.LastIndexOf('/') + 1); }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name)
		{
			return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" }, name);
		}
	}
}
