// Host stand-in: plain replacements of Unity's player services (Time on simulated frames, Input set
// by the host, Screen, Application, PlayerPrefs kept in a file, Resources, Debug, scene loading),
// written from the game's calls. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds each simulated frame lasts.</summary>
		public static float frameTime = 1f / 30f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset ()
		{
			time = 0f;
			realtimeSinceStartup = 0f;
			deltaTime = frameTime;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance ()
		{
			frameCount++;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			// Real time moves by one frameTime per frame regardless of timeScale or the wall
			// clock, unlike Unity, which reads the clock.
			realtimeSinceStartup += frameTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode { None, Escape, Space, Return, O, A, B, C, D, E, F, G, H, I, J, K, L, M, N, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly List<Touch> touchList = new List<Touch>();
		private static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsHeld = new HashSet<int>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		internal static void Reset ()
		{
			mousePosition = Vector3.zero;
			touchList.Clear();
			buttonsDown.Clear();
			buttonsHeld.Clear();
			keysDown.Clear();
		}

		internal static void EndFrame ()
		{
			buttonsDown.Clear();
			keysDown.Clear();
		}

		/// <summary>Host: the mouse button goes down (for the next frame) or up.</summary>
		public static void SetMouseButton (int button, bool down)
		{
			if (down) { buttonsDown.Add(button); buttonsHeld.Add(button); }
			else buttonsHeld.Remove(button);
		}

		/// <summary>Host: a key is pressed for the next frame.</summary>
		public static void PressKey (KeyCode key) { keysDown.Add(key); }

		public static bool GetMouseButtonDown (int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButton (int button) { return buttonsHeld.Contains(button); }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch (int index) { return touchList[index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes that other code can assign, whereas Unity reports the actual screen or
		/// window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		private static string mPersistent;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isQuitting;
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string dataPath = AppContext.BaseDirectory;

		public static string persistentDataPath
		{
			get { return mPersistent; }
			set
			{
				mPersistent = value;
				if (value != null) Directory.CreateDirectory(value);
			}
		}

		public static int loadedLevel { get { return SceneManagement.SceneManager.activeIndex; } }

		public static void Quit () { UnityHost.Quit(); }

		public static void LoadLevel (int index) { SceneManagement.SceneManager.LoadScene(index); }
	}

	/// <summary>Key/value preferences, kept in memory and written to "prefs.txt" in the persistent folder on Save.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		private static string FilePath { get { return Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		internal static void Reload ()
		{
			values.Clear();
			if (FilePath == null || !File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static void DeleteKey (string key) { values.Remove(key); }
		public static void DeleteAll () { values.Clear(); }

		public static void Save ()
		{
			if (FilePath != null) File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void SetInt (string key, int value) { values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat (string key, float value) { values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString (string key, string value) { values[key] = "s" + value; }
		public static int GetInt (string key) { return GetInt(key, 0); }
		public static float GetFloat (string key) { return GetFloat(key, 0f); }
		public static string GetString (string key) { return GetString(key, ""); }

		public static int GetInt (string key, int defaultValue)
		{
			return values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue)
		{
			return values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString (string key, string defaultValue)
		{
			return values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
	}

	public static class Resources
	{
		/// <summary>Where data assets are read from: "Resources" beside the program.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load (string path) { return Load(path, typeof(Object)); }

		public static T Load<T> (string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>Prefabs come from the host, data from the Resources folder, and art comes back as a
		/// blank placeholder named by its path.</summary>
		public static Object Load (string path, Type type)
		{
			if (UnityHost.prefabs.TryGetValue(path, out GameObject prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string directory = Path.GetDirectoryName(Path.Combine(folder, path));
				string file = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				if (type == typeof(TextAsset)) return null;
			}
			// A missing path asked for as Sprite or Object gives a new blank Sprite, and one asked
			// for as Texture2D gives a 1x1 texture. So these never return null here, where Unity
			// returns null when no asset exists at the path.
			if (type == typeof(Sprite) || type == typeof(Object)) return new Sprite { name = path };
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = path };
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			return null;
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] mBytes;
		public TextAsset (byte[] bytes) { mBytes = bytes; }
		public byte[] bytes { get { return mBytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes); } }
	}

	public static class Debug
	{
		public static void Log (object message) { UnityHost.log.Add(message + ""); }
		public static void LogError (object message) { UnityHost.log.Add("Error: " + message); }
		public static void LogException (Exception e) { UnityHost.log.Add("Exception: " + e); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}

	/// <summary>A scene load in progress: progress moves over a few frames, then the scene switches.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int index;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		internal void Advance ()
		{
			if (isDone) return;
			// Progress grows by 0.3 on each call, so the third call reaches 0.9 and completes the
			// load whatever the scene, whereas Unity's pace depends on the actual loading work.
			progress = Math.Min(0.9f, progress + 0.3f);
			if (progress >= 0.9f)
			{
				UnityHost.pendingOperation = null;
				progress = 1f;
				isDone = true;
				UnityHost.pendingScene = index;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		internal static int activeIndex = -1;

		public static Scene GetActiveScene () { return new Scene { buildIndex = activeIndex }; }

		/// <summary>Loads at the end of this frame, as Unity does.</summary>
		public static void LoadScene (int index) { UnityHost.pendingScene = index; }

		public static AsyncOperation LoadSceneAsync (int index)
		{
			var op = new AsyncOperation { index = index };
			UnityHost.pendingOperation = op;
			return op;
		}
	}
}
