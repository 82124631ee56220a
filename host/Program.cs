// The start: does Unity's part for the game. Builds the scenes, starts the game's server stand-in, runs the
// player loop and reads input lines from standard input until they end, then quits as Unity does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {
	public static GameServer.Server server;

	public static int Main(string[] args) {
		// the server's users and towns are kept in the working folder, as PlayerPrefs are
		server = new GameServer.Server("GameServer.json");
		Start();
		// the first argument names the scene to open, otherwise the first scene
		PlayerLoop.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
		string line;
		// runs until standard input ends, then quits
		while ((line = Console.In.ReadLine()) != null) {
			try {
				Input(line);
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException) {
				Debug.LogWarning("Bad input: " + line + " (" + e.Message + ")");
			}
		}
		PlayerLoop.Quit();
		server.Dispose();
		return 0;
	}

	// the game's assets are in src/, as Unity's are in Assets/
	public static void Start() {
		Application.dataPath = FindSource();
		// a server is only made here when Start runs without Main having made one
		if (server == null) {
			server = new GameServer.Server();
		}
		// the address is set before the scenes are registered
		ServerCommunication.serverAddress = server.address;
		Scenes.Register();
	}

	static string FindSource() {
		foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
				// walks up from the working folder, then from the program's folder, to the first
				// folder that holds src/Game.csproj
				if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj"))) return Path.Combine(dir.FullName, "src");
			}
		}
		throw new DirectoryNotFoundException("src/Game.csproj not found above " + Directory.GetCurrentDirectory());
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) PlayerLoop.Frame();
	}

	/// <summary>
	/// invariant culture, so 0.5 reads the same in every locale
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// one line of input: wait, key, hold, release, click, drag or look
	public static void Input(string line) {
		var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0]) {
			case "wait":
				// seconds become whole frames rounded up, so the wait is never shorter than asked;
				// 0 waits no frame
				Frames((int)Math.Ceiling(F(words[1]) / Time.deltaTime));
				break;
			case "key":
				// down for one frame and up for one more, so the press and the release each fall
				// in a frame
				UnityEngine.Input.SetKey(Key(words[1]), true);
				Frames(1);
				UnityEngine.Input.SetKey(Key(words[1]), false);
				Frames(1);
				break;
			case "hold":
				UnityEngine.Input.SetKey(Key(words[1]), true);
				Frames(1);
				break;
			case "release":
				UnityEngine.Input.SetKey(Key(words[1]), false);
				Frames(1);
				break;
			case "click":
				UnityEngine.Input.mousePosition = new Vector3(F(words[1]), F(words[2]), 0);
				UnityEngine.Input.SetMouseButton(0, true);
				Frames(1);
				UnityEngine.Input.SetMouseButton(0, false);
				Frames(1);
				break;
			case "drag":
				var from = new Vector3(F(words[1]), F(words[2]), 0);
				var to = new Vector3(F(words[3]), F(words[4]), 0);
				UnityEngine.Input.mousePosition = from;
				// an optional fifth word gives the drag's length in seconds, otherwise 10 moves; a
				// length of 0 gives no moves, and the button is let go at the start point
				int moves = words.Length > 5 ? (int)Math.Ceiling(F(words[5]) / Time.deltaTime) : 10;
				UnityEngine.Input.SetMouseButton(0, true);
				Frames(1);
				for (int i = 1; i <= moves; i++) {
					// the last move has i equal to moves, so the pointer ends exactly on the end
					// point
					UnityEngine.Input.mousePosition = Vector3.Lerp(from, to, i / (float)moves);
					Frames(1);
				}
				UnityEngine.Input.SetMouseButton(0, false);
				Frames(1);
				break;
			case "look":
				Look();
				break;
			case "set":
				Set(words[1], words[2], words[3]);
				break;
			default:
				Debug.LogWarning("Unknown input: " + line);
				break;
		}
	}

	// sets a public field of the animation tester, as the inspector does during play in its scene
	static void Set(string objectName, string fieldName, string value) {
		// only animation testers of that name are looked at, and only the first with the field is
		// set
		foreach (var component in UnityEngine.Object.FindObjectsOfType<CitizenAnimationTester>().Where(c => c.name == objectName)) {
			var field = component.GetType().GetField(fieldName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			if (field == null) continue;
			try {
				// enums are read by name whatever the case, other types with invariant culture, so
				// a float takes 1.5 and a bool true
				field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value, true) : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException) {
				Debug.LogWarning("No value " + value + " for " + fieldName + " on " + objectName);
			}
			return;
		}
		Debug.LogWarning("No field " + fieldName + " on " + objectName + (PlayerLoop.loadedScene == Scenes.AnimationTester ? "" : ": set works in the " + Scenes.AnimationTester + " scene"));
	}

	/// <summary>
	/// key names ignore case, so space reads as KeyCode.Space
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	// the text stand-in for the renderer: each object that is drawn, and where on the screen
	public static void Look() {
		// disabled renderers and sprite renderers without a sprite are left out, as are objects on
		// layers that no camera views
		foreach (var renderer in UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.enabled && !(r is SpriteRenderer && ((SpriteRenderer)r).sprite == null))) {
			var camera = Interactable.ViewCamera(renderer.gameObject.layer);
			if (camera == null) continue;
			var screen = camera.WorldToScreenPoint(renderer.transform.position);
			var text = renderer.GetComponent<TextMesh>();
			var sprite = renderer as SpriteRenderer;
			// the screen position is printed as whole pixels, followed by the sprite's name and
			// any text in quotes
			Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "look: {0} at {1:F0} {2:F0}{3}{4}", renderer.name, screen.x, screen.y,
				sprite != null ? " " + sprite.sprite.name : "", text != null ? " \"" + text.text + "\"" : ""));
		}
	}
}
