// Stand-in for the Unity engine's static services (not available here): Time (fixed 1/30 s frames),
// Application (scenes, data path), PlayerPrefs (a file under persistentDataPath), Resources (blank
// placeholders), Input and TouchScreenKeyboard (fed by the host through EngineHost), Debug (stderr,
// so stdout carries only what the host prints), Random (seeded per run, so each run draws
// differently, as the engine does), yields, attributes.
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
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return EngineHost.kStep * timeScale; } }
		public static float unscaledDeltaTime { get { return EngineHost.kStep; } }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		// Set by the host: builds the named scene's root objects. Game code never touches it.
		public static Action<string> onLoadScene;
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(p) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/racing-game") : p;
			}
		}
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		public static void Quit() { EngineHost.quit = true; }
	}

	// Kept in <persistentDataPath>/playerprefs.txt, written on every change.
	public static class PlayerPrefs
	{
		static string s_file;
		static Dictionary<string, string> s_d;
		static Dictionary<string, string> D
		{
			get
			{
				var f = System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (f == s_file) return s_d;
				s_file = f; s_d = new Dictionary<string, string>();
				if (File.Exists(f))
					foreach (var kv in File.ReadAllLines(f).Select(l => l.Split('\t')).Where(kv => kv.Length == 2))
						s_d[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
				return s_d;
			}
		}
		static void Set(string key, string value)
		{
			D[key] = value;
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(s_file));
			File.WriteAllLines(s_file, s_d.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static bool HasKey(string key) { return D.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return D.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return D.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	// Art is not shipped: each path loads one blank GameObject named after it, outside the scene.
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> s_assets = new Dictionary<string, GameObject>();
		public static Object Load(string path)
		{
			if (s_assets.TryGetValue(path, out var g)) return g;
			g = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { m_asset = true, m_auto = true };
			EngineHost.s_roots.Remove(g);
			return s_assets[path] = g;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Menu, UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	// A key given by the host (EngineHost.PressKey) is down for the one frame that follows.
	public static class Input
	{
		internal static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_next = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// The on-screen keyboard; the host answers it with EngineHost.SubmitKeyboard.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_open;
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; internal set; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default)
		{
			return s_open = new TouchScreenKeyboard { text = text, active = true };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// Immediate-mode GUI: there is no screen to draw on, so a label is drawn nowhere.
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
	}

	public static class Random
	{
		static readonly System.Random s_r = new System.Random();
		public static int Range(int min, int max) { return max > min ? s_r.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)s_r.NextDouble() * (max - min); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] m_types;
		public RequireComponent(Type type) { m_types = new[] { type }; }
		public RequireComponent(Type type, Type type2) { m_types = new[] { type, type2 }; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

// Namespaces the game names in `using` only; a namespace needs a type to exist in an assembly.
namespace UnityEngine.UI { static class Marker { } }
namespace CnControls { static class Marker { } }
