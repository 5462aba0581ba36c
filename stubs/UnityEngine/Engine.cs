// Stand-in for Unity's engine services (Time, Input, PlayerPrefs, Resources, Screen, Application, Debug, the
// camera, collider and audio components): not the engine, only the members the game calls, done in plain C#.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time;
	}

	public enum KeyCode { Escape }

	// Keys by Unity's names ("w", "f9", "escape"): a pressed key is down for one frame and up the next.
	public static class Input {
		static HashSet<string> pending = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static void Press(string key) { pending.Add(key); }
		internal static void Next() {
			up = down;
			down = pending;
			pending = new HashSet<string>();
		}
		public static bool GetKeyDown(string key) { return down.Contains(key); }
		public static bool GetKeyUp(string key) { return up.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(key.ToString().ToLower()); }
	}

	// A file of "name=value" lines in the working folder, as the stand-ins keep their values.
	internal static class KeptFile {
		internal static Dictionary<string, string> Load(string file) {
			var values = new Dictionary<string, string>();
			if (System.IO.File.Exists(file)) {
				foreach (var line in System.IO.File.ReadAllLines(file)) {
					int i = line.IndexOf('=');
					if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
				}
			}
			return values;
		}

		internal static void Save(string file, Dictionary<string, string> values) {
			System.IO.File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	// Kept in PlayerPrefs.txt in the working folder.
	public static class PlayerPrefs {
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get { return values ?? (values = KeptFile.Load(File)); }
		}

		public static int GetInt(string key, int defaultValue) {
			string s;
			int v;
			return Values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue) {
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}
		public static void SetInt(string key, int value) { SetString(key, "" + value); }
		public static void SetString(string key, string value) {
			Values[key] = value;
			// Each set rewrites the whole file at once, whereas Unity keeps changes in memory and
			// writes them on PlayerPrefs.Save or on quit.
			KeptFile.Save(File, values);
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture : Object { }

	public static class Resources {
		// The files under the game's Resources folder, copied beside the program; "Levels/en" is Levels/en.txt.
		public static Object Load(string path, Type type) {
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			// Only text assets load here and any other type gives null, where Unity would load it;
			// the first file with that name and any extension is used.
			if (!typeof(TextAsset).IsAssignableFrom(type) || !Directory.Exists(dir)) return null;
			foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
				return new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(f) };
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) {
			var found = GameObject.all.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public static class Screen {
		public static int width = 640;
		public static int height = 960;
		public static float dpi = 326;
		/// <summary>
		/// The fullscreen flag is ignored, unlike Unity; only the sizes change.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) {
			width = w;
			height = h;
		}
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application {
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		// The current culture's language, by its English name ("fr-FR" is French).
		public static SystemLanguage systemLanguage {
			get {
				var c = CultureInfo.CurrentUICulture;
				while (!c.Parent.Equals(CultureInfo.InvariantCulture) && !c.Equals(c.Parent)) c = c.Parent;
				SystemLanguage l;
				return Enum.TryParse(c.EnglishName, out l) ? l : SystemLanguage.Unknown;
			}
		}

		public static void Quit() {
			Console.WriteLine("Application quit");
			Engine.quitting = true;
		}

		/// <summary>
		/// Only prints the address; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

		// A blank placeholder image: a 1 x 1 white PNG.
		public static void CaptureScreenshot(string filename, int superSize) {
			// superSize is ignored and the same fixed image is written whatever is shown, unlike
			// Unity, which saves the rendered frame.
			System.IO.File.WriteAllBytes(filename, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("Log: " + message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		internal static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Camera : Behaviour {
		public float aspect;
		public int cullingMask;
	}

	public class BoxCollider : Component {
		public Vector3 size;
		public Vector3 center;
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Plays nothing, unlike Unity; it only prints the source's name.
		/// </summary>
		public void Play() { Console.WriteLine("Sound: " + name); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager { }
}
