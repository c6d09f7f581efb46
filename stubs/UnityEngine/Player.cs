// Stand-in for Unity's player services: Application, Time, Debug, Input, PlayerPrefs, Resources, attributes and platform enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
	public enum KeyCode { None, Escape, Menu, Home }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
		public static string loadedLevelName { get { return Engine.LoadedLevel; } }
		/// <summary>Every URL the game asked to open, for a run or a test to read.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested;

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.LoadLevel(name); return new AsyncOperation(); }
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void CaptureScreenshot(string file) { File.WriteAllBytes(Path.Combine(persistentDataPath, file), Texture2D.BlankPng); }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 30f;
		public static int frameCount;
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the player and the tests may set it.</summary>
		public static Action<string> Output = s => Console.Error.WriteLine(s);
		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
	}

	/// <summary>The touch screen and keys: a test sets what is held or pressed; a press or release lasts one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		public static bool mouseDown, mouseUp;
		public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown; }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
	}

	/// <summary>Key/value settings kept in one file of the data folder.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> cache;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Store
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) cache[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return cache;
			}
		}

		static void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Store) lines.Add(kv.Key + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Store.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Store[key] = value ?? ""; Write(); }
		public static int GetInt(string key, int defaultValue = 0) { string v; return Store.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { Store.Remove(key); Write(); }
		public static void DeleteAll() { Store.Clear(); Write(); }
		public static void Save() { Write(); }
	}

	public static class Resources
	{
		/// <summary>A file of the build output's Resources folder as a TextAsset, else a blank object named after the path.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
			return new GameObject(Path.GetFileName(path), false);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The namespace is imported by the game; nothing in it is used.
	public interface ILocalUser { }
}
