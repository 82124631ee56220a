// Builds a scene the way the start (host/) does and drives it the way a player does.
using System;
using System.IO;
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
		Program.Start();
		PlayerLoop.LoadScene(scene);
	}

	public static void Input(string line) {
		Program.Input(line);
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
