// Builds a scene the way the start (host/) does and drives it the way a player does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame {
	public static StringWriter log;

	// each test starts with no saved game and an empty log
	public static void Open(string scene) {
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "minimo-test-" + Guid.NewGuid() + ".json");
		log = new StringWriter();
		Console.SetOut(log);
		UnityEngine.Random.InitState(0);
		Program.Start();
		PlayerLoop.LoadScene(scene);
	}

	public static void Input(string line) {
		Program.Input(line);
	}

	// a test that runs the game again: the saved towns stay
	public static void Reopen(string scene) {
		PlayerLoop.LoadScene(scene);
	}

	// drags with the mouse from one point of the town to another
	public static void Drag(Vector3 from, Vector3 to) {
		var a = Camera.main.WorldToScreenPoint(from);
		var b = Camera.main.WorldToScreenPoint(to);
		Input(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
	}

	public static void Click(Vector3 world, Camera camera) {
		var a = camera.WorldToScreenPoint(world);
		Input(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", a.x, a.y));
	}

	// where `look` prints the object named so, the nth of that name
	public static Vector2 At(string name, int nth = 0) {
		int start = log.GetStringBuilder().Length;
		Input("look");
		var prefix = "look: " + name + " at ";
		var words = log.ToString().Substring(start).Split('\n').Where(l => l.StartsWith(prefix)).ElementAt(nth).Substring(prefix.Length).Split(' ');
		return new Vector2(float.Parse(words[0], CultureInfo.InvariantCulture), float.Parse(words[1], CultureInfo.InvariantCulture));
	}

	// clicks the object where `look` prints it
	public static void ClickAt(string name, int nth = 0) {
		var at = At(name, nth);
		Input(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", at.x, at.y));
	}

	public static void Wait(float seconds) {
		Program.Input("wait " + seconds);
	}

	// from the start screen, opens the sign and starts the town of the first save slot
	public static void StartNewGame() {
		Open(Scenes.Game);
		Wait(8);
		Input("click 512 256");
		Input("click 448 160");
		Wait(6);
	}
}

public static class TestTown {
	// a town started in the first slot without the tutorial, as the inspector's skipTutorialOnFirstStart does
	public static void Start() {
		TestGame.Open(Scenes.Game);
		TestGame.Wait(8);
		GameController.instance.skipTutorialOnFirstStart = true;
		GameController.instance.startGameController.StartGame(HelperFunctions.SaveKey.WORLD1);
		TestGame.Wait(4);
	}
}
