// Stand-in for the Unity engine's runtime services: time, input, screen, application, saved
// preferences and the log. The host sets the clock and the input before each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static float realtimeSinceStartup;

		public static float timeSinceLevelLoad => time;

		internal static void Reset ()
		{
			timeScale = 1f;
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static bool down, held, up;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool multiTouchEnabled;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown (int button) => button == 0 && down;
		public static bool GetMouseButton (int button) => button == 0 && held;
		public static bool GetMouseButtonUp (int button) => button == 0 && up;
		public static bool GetKeyDown (KeyCode key) => keysDown.Contains(key);

		/// <summary>
		/// The host presses the screen at a point, in pixels from the bottom left.
		/// </summary>
		public static void Press (Vector3 position)
		{
			mousePosition = position;
			down = true;
			held = true;
		}

		public static void Release ()
		{
			up = held;
			held = false;
		}

		public static void PressKey (KeyCode key) => keysDown.Add(key);

		internal static void EndFrame ()
		{
			down = false;
			up = false;
			keysDown.Clear();
		}

		internal static void Reset ()
		{
			EndFrame();
			held = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
		public static int sleepTimeout;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum SystemLanguage { English, French }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string persistentDataPath = ".";
		public static int targetFrameRate;

		/// <summary>
		/// French when the current culture is French, else English.
		/// </summary>
		public static SystemLanguage systemLanguage =>
			CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "fr" ? SystemLanguage.French : SystemLanguage.English;

		public static bool isQuitting { get; internal set; }

		public static void OpenURL (string url) => Debug.Log("open url " + url);

		public static void Quit ()
		{
			Debug.Log("quit");
			isQuitting = true;
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt under persistentDataPath, one key=value a line, read back at the
	/// next start.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		public static int GetInt (string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt (string key, int value) => values[key] = value;

		public static void Save ()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
		}

		internal static void Load ()
		{
			values.Clear();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.LastIndexOf('=');
					if (i > 0 && int.TryParse(line.Substring(i + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
					{
						values[line.Substring(0, i)] = v;
					}
				}
			}
		}
	}

	/// <summary>
	/// The one log: each line goes to standard output as it happens, and is kept for the host.
	/// </summary>
	public static class Debug
	{
		public static readonly List<string> lines = new List<string>();

		public static void Log (object message)
		{
			string line = message?.ToString() ?? "null";
			lines.Add(line);
			Console.WriteLine(line);
		}
	}
}
