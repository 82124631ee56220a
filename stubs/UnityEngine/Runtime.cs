// Stand-in for Unity's runtime services (UnityEngine): Application, Screen, Input, PlayerPrefs,
// Resources, Debug and the immediate GUI, which draws nothing and answers no button.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage { Danish = 6, English = 10, German = 15, Norwegian = 27, Swedish = 35, Turkish = 37, Unknown = 42 }

	public static class Application {
		// The game runs as in the editor's play mode, but takes its assets as a build holds them:
		// LocalizationController uses the path lists that its prefab holds instead of scanning the folders.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Unity gives the game's data folder here as a read-only property; this stub uses the
		/// working folder, and any code may reassign it.
		/// </summary>
		public static string dataPath = Directory.GetCurrentDirectory();
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static bool isLoadingLevel { get { return PlayerLoop.isLoading; } }

		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
					case "da": return SystemLanguage.Danish;
					case "de": return SystemLanguage.German;
					case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
					case "sv": return SystemLanguage.Swedish;
					case "tr": return SystemLanguage.Turkish;
					// Only these languages are told apart, so French gives Unknown here where
					// Unity names it; the invariant culture, whose code is iv, counts as English.
					case "en": case "iv": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// The level changes at the end of the frame.
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestLoad(name, true); }
	}

	public static class Screen {
		/// <summary>
		/// Fixed values that nothing updates in this stub, unlike Unity, where they follow the
		/// window and are read-only.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor = true;
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	// The state of keys and mouse, set by the host before each frame.
	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>();
		static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static HashSet<int> buttonsLastFrame = new HashSet<int>(), buttonsBefore = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }

		internal static void BeginFrame() {
			keysBefore = keysLastFrame;
			keysLastFrame = new HashSet<KeyCode>(keys);
			buttonsBefore = buttonsLastFrame;
			buttonsLastFrame = new HashSet<int>(buttons);
		}

		public static bool GetKey(KeyCode key) { return keysLastFrame.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysLastFrame.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keysLastFrame.Contains(key) && keysBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return buttonsLastFrame.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsLastFrame.Contains(button) && !buttonsBefore.Contains(button); }
	}

	// Kept in a file in the working folder, so that a saved game is there at the next start.
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.json";
		static Dictionary<string, object> values;
		static string loadedFrom;

		static Dictionary<string, object> Values {
			get {
				if (values == null || loadedFrom != path) {
					loadedFrom = path;
					values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
				}
				return values;
			}
		}
		static void Set(string key, object value) {
			Values[key] = value;
			// Every change is written to the file at once, where Unity keeps changes in memory
			// until PlayerPrefs.Save or quitting.
			File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object value;
			return Values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, (long)value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	// The assets that the host registered under a path; else a file under dataPath/Resources/.
	public static class Resources {
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			Object asset;
			if (registered.TryGetValue(path, out asset)) {
				if (type.IsInstanceOfType(asset)) return asset;
				var go = asset as GameObject;
				return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
			}
			string key = type.Name + ":" + path;
			if (!loaded.TryGetValue(key, out asset) || !asset) {
				asset = LoadFile(path, type);
				if (asset != null) loaded[key] = asset;
			}
			return asset;
		}

		static Object LoadFile(string path, Type type) {
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder)) return null;
			foreach (var file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(f => f)) {
				Object asset;
				switch (Path.GetExtension(file).ToLowerInvariant()) {
					case ".txt": case ".xml": case ".json": case ".bytes": case ".csv":
						asset = new TextAsset(File.ReadAllBytes(file));
						break;
					case ".png": case ".jpg": case ".jpeg":
						var texture = Texture2D.FromFile(file);
						asset = type == typeof(Sprite) ? (Object)Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
						break;
					case ".wav": case ".mp3": case ".ogg":
						asset = AudioClip.FromFile(file);
						break;
					default:
						continue;
				}
				asset.name = Path.GetFileName(path);
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		// the objects of the scene, active or not
		public static Object[] FindObjectsOfTypeAll(Type type) {
			// Unity also returns assets, prefabs and game objects; this stub finds only components
			// of objects in the scene, and prefabs never join the scene list.
			return PlayerLoop.scene.SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public static void UnloadAsset(Object asset) {
			foreach (var key in loaded.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList()) loaded.Remove(key);
		}
		public static AsyncOperation UnloadUnusedAssets() {
			// Only the load cache is emptied, and the operation is finished on return, where
			// Unity's unloads over later frames.
			loaded.Clear();
			return new AsyncOperation { isDone = true, progress = 1f };
		}
	}

	public class TextAsset : Object {
		readonly byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
	}

	// One line on standard output for each message.
	public static class Debug {
		static void Write(string level, object message) {
			Console.Out.WriteLine(level + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " / "));
		}
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context is ignored; Unity's editor uses it to highlight the object.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
	}

	public sealed class GUILayoutOption { }

	public static class GUI {
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout {
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}
}
