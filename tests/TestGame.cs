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
		// Every Open gets its own new prefs file, so no saved game is carried over. It is set
		// before Program.Start, which reads it.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "minimo-test-" + Guid.NewGuid() + ".json");
		log = new StringWriter();
		// The game's console output becomes the log that Look and the tests' log checks read.
		Console.SetOut(log);
		// A fixed seed makes the random draws repeat on every run.
		UnityEngine.Random.InitState(0);
		Program.Start();
		PlayerLoop.LoadScene(scene);
	}

	public static void Input(string line) {
		Program.Input(line);
	}

	// a test that runs the game again: the saved towns stay
	public static void Reopen(string scene) {
		// The prefs path and the log are left as they are, so the saved towns and earlier output
		// stay.
		PlayerLoop.LoadScene(scene);
	}

	// drags with the mouse from one point of the town to another, over ten frames or over the seconds given
	public static void Drag(Vector3 from, Vector3 to, float seconds = 0) {
		var a = Camera.main.WorldToScreenPoint(from);
		var b = Camera.main.WorldToScreenPoint(to);
		// Invariant culture writes decimals with a point on any machine. With no seconds, the drag
		// command gets only its four coordinates.
		Input(string.Format(System.Globalization.CultureInfo.InvariantCulture, seconds > 0 ? "drag {0} {1} {2} {3} {4}" : "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y, seconds));
	}

	public static void Click(Vector3 world, Camera camera) {
		var a = camera.WorldToScreenPoint(world);
		Input(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", a.x, a.y));
	}

	// what `look` prints: each object drawn, its screen position and its sprite
	public class Seen {
		public string name, sprite;
		public Vector2 at;
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0} {1}", at.x, at.y); }
	}

	public static System.Collections.Generic.List<Seen> Look() {
		// Only the lines printed by this look are parsed, not earlier output.
		int start = log.GetStringBuilder().Length;
		Input("look");
		return log.ToString().Substring(start).Split('\n').Where(l => l.StartsWith("look: ")).Select(l => {
			// A line reads "look: name at x y [sprite]". The last " at " is used in case a name
			// holds one, and 6 skips "look: ".
			int at = l.LastIndexOf(" at ");
			// Splitting into at most three keeps a sprite name with spaces, such as "x outline",
			// whole.
			var words = l.Substring(at + 4).Split(new[] { ' ' }, 3);
			return new Seen { name = l.Substring(6, at - 6), at = new Vector2(float.Parse(words[0], CultureInfo.InvariantCulture), float.Parse(words[1], CultureInfo.InvariantCulture)), sprite = words.Length > 2 ? words[2] : "" };
		}).ToList();
	}

	// where `look` prints the object named so, the nth of that name
	public static Vector2 At(string name, int nth = 0) {
		// This throws when fewer than nth + 1 objects of that name are drawn.
		return Look().Where(s => s.name == name).ElementAt(nth).at;
	}

	// where `look` prints a sprite of that name, if one is drawn
	public static Seen Sprite(string sprite) {
		return Look().FirstOrDefault(s => s.sprite == sprite);
	}

	public static void Drag(Seen from, Vector2 to) {
		Input(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.at.x, from.at.y, to.x, to.y));
	}

	// clicks the object where `look` prints it
	public static void ClickAt(string name, int nth = 0) {
		var at = At(name, nth);
		Input(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", at.x, at.y));
	}

	public static void Wait(float seconds) {
		Program.Input("wait " + seconds);
	}

	// a sky letter of that kind, the only one floating in the sky
	public static SkyLetter NewSkyLetter(CharType charType) {
		var letters = GameController.instance.lettersController;
		// Only letters still floating are removed. The one added is then the only floating letter
		// for Drag to find.
		foreach (var l in letters.skyLettersInScene.Where(l => l.floatingInSky.enabled).ToList()) letters.RemoveLetter(l);
		var letter = letters.AddSkyLetter(new Vector3(3, 8, 0), new Vector3(3, 8, 0), charType, Globals.AreaLevel.area0);
		// The wait lets the new letter reach its place before it is dragged.
		Wait(1.5f);
		return letter;
	}

	// spells the word the spellword asks for with sky letters, as the player drags them
	public static void SpellTheWord() {
		var spellword = GameController.instance.lettersController.spellword;
		Wait(1);
		while (spellword.GetUnanswerQuestionLetter() != null) {
			var question = spellword.GetUnanswerQuestionLetter();
			Drag(NewSkyLetter(question.charType).transform.position, question.transform.position);
		}
		Wait(6);
	}

	// the word the open spellword asks for; empty while none is open
	public static string Word() {
		var spellword = GameController.instance.lettersController.spellword;
		return spellword == null ? "" : string.Concat(spellword.letters.Select(l => l.letter));
	}

	// letters a town has by the level a test plays at
	public static void Unlock(params CharType[] letters) {
		foreach (var c in letters) GameController.instance.letterDatabase.SetDatabaseObjectState(GameController.instance.letterDatabase.GetLetterDataFromType(c), true);
	}

	// L levels up to the level, each building's blueprint placed
	public static void LevelUpTo(int level) {
		for (int i = 0; i < 12 && GameController.instance.progressionSystem.GetLevel() < level; i++) {
			Input("key L");
			if (GameController.instance.interaction.IsBuildMode()) Tutorial.Place("BluePrint(Clone)");
			Wait(20);
		}
	}

	// from the start screen, opens the sign and starts the town of the first save slot
	public static void StartNewGame() {
		Open(Scenes.Game);
		OpenFirstSlot();
		Wait(6);
	}

	// the next run of the game, which continues the town saved in the first slot
	public static void ContinueSaved() {
		Reopen(Scenes.Game);
		OpenFirstSlot();
	}

	// the start screen's sign opens the first slot: a new town, or the one saved there
	static void OpenFirstSlot() {
		Wait(8);
		Input("click 512 256");
		Input("click 448 160");
	}
}

// plays a new town's tutorial as a player follows the finger, by what `look` shows
public static class Tutorial {
	// in the sky, right of the cross promotion's column
	public static bool OnScreen(TestGame.Seen s) { return s.at.x > 64 && s.at.x < 1024 && s.at.y > 560 && s.at.y < 768; }

	// drags sky letters onto the word; as the finger shows, letters go back into the oven until the one asked for is out
	public static void Spell() {
		bool recycled = false, panned = false;
		for (int i = 0; i < 16; i++) {
			// A question letter still unanswered draws its letter's sprite with " outline" added.
			// When none is left, the word is spelled.
			var question = TestGame.Look().FirstOrDefault(s => s.name == "QuestionLetter(Clone)" && s.sprite.EndsWith(" outline"));
			if (question == null) return;
			var sky = TestGame.Look().Where(s => s.name.StartsWith("SkyLetter") && s.at.y > 560).ToList();
			var letter = sky.FirstOrDefault(s => s.sprite + " outline" == question.sprite);
			var other = sky.FirstOrDefault(s => s.sprite + " outline" != question.sprite && OnScreen(s));
			// The view is panned once per answer. That happens when the wanted letter is off view,
			// or when no other sky letter is on view but some exist.
			if (!panned && (letter != null ? !OnScreen(letter) : other == null && sky.Count > 0)) {
				// the letters float over their oven, off the view: the view is panned to them
				panned = true;
				// The pan brings the letter toward x 512, at most 600 px either way. For a letter
				// at x 1400, by is 512 - 1400 = -888, clamped to -600, so the drag runs from 780
				// to 180. Starting at 780 or 180 keeps both ends on screen.
				float by = Math.Max(-600, Math.Min(512 - (letter ?? sky[0]).at.x, 600)), from = by < 0 ? 780 : 180;
				TestGame.Input(string.Format(CultureInfo.InvariantCulture, "drag {0} 700 {1} 700", from, from + by));
				TestGame.Wait(1);
				continue;
			}
			// When the wanted letter is missing or off view, another letter goes back to the oven
			// nearest it in x, to free a place. After such a round, one more may go back.
			if (letter == null || !OnScreen(letter) || (recycled && other != null)) {
				recycled = letter == null || !OnScreen(letter);
				if (other != null) TestGame.Drag(other, TestGame.Look().Where(s => s.name.StartsWith("Oven_")).OrderBy(s => Math.Abs(s.at.x - other.at.x)).First().at);
				TestGame.Wait(3);
				continue;
			}
			TestGame.Drag(letter, question.at);
			panned = false;
			TestGame.Wait(1);
		}
	}

	// saws from side to side over the tree
	static void Saw() {
		WaitFor("VerbTool(Clone)");
		var tool = TestGame.At("VerbTool(Clone)");
		// Three strokes of 260 px run left, back and left again over the tree.
		float left = tool.x - 260;
		TestGame.Input(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", tool.x, tool.y, left));
		TestGame.Input(string.Format(CultureInfo.InvariantCulture, "drag {2} {1} {0} {1}", tool.x, tool.y, left));
		TestGame.Input(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", tool.x, tool.y, left));
		TestGame.Wait(4);
	}

	static void WaitFor(string name) {
		for (int i = 0; i < 40 && TestGame.Look().All(s => s.name != name); i++) TestGame.Wait(1);
	}

	// a blueprint is confirmed where it shows; where Confirm refuses it, it is dragged to where it can stand
	public static void Place(string ghostName) {
		WaitFor(ghostName);
		// The blueprint is first confirmed where it stands. Each point after that is tried only
		// while the ghost is still shown.
		if (TestGame.Look().Any(s => s.name == ghostName)) {
			TestGame.ClickAt("Confirm");
			TestGame.Wait(1);
		}
		foreach (var to in new[] { new Vector2(760, 230), new Vector2(700, 180), new Vector2(300, 200), new Vector2(640, 150), new Vector2(850, 300) }) {
			var ghost = TestGame.Look().FirstOrDefault(s => s.name == ghostName);
			if (ghost == null) break;
			TestGame.Drag(ghost, to);
			TestGame.ClickAt("Confirm");
			TestGame.Wait(1);
		}
	}

	// the citizen who wants the item is tapped, its word spelled and the item dragged to it
	static void GiveItem(string item) {
		for (int i = 0; i < 20 && TestGame.Look().All(s => s.name != "QuestionLetter(Clone)"); i++) {
			// With no item given, any citizen whose bubble shows an actual item is taken. Its
			// sprite then fixes the item for the look-ups below.
			var citizen = TestGame.Look().FirstOrDefault(s => s.name == "item" && (s.sprite == item || item == null && s.sprite != "wanted item"));
			if (citizen == null) { TestGame.Wait(1); continue; }
			item = citizen.sprite;
			TestGame.Input(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", citizen.at.x, citizen.at.y));
			TestGame.Wait(1);
		}
		TestGame.Wait(1);
		Spell();
		TestGame.Wait(4);
		for (int i = 0; i < 10 && TestGame.Look().All(s => !s.name.StartsWith("SkyItem") || s.sprite != item); i++) TestGame.Wait(1);
		var sky = TestGame.Look().FirstOrDefault(s => s.name.StartsWith("SkyItem") && s.sprite == item);
		var wants = TestGame.Look().FirstOrDefault(s => s.name == "item" && s.sprite == item);
		// When the item or its citizen is not drawn, nothing is given. The caller's loop tries
		// again.
		if (sky == null || wants == null) return;
		TestGame.Drag(sky, wants.at + new Vector2(0, -40));
		TestGame.Wait(2);
	}

	public static void Play() {
		TestGame.Wait(4);
		// three trees are sawn: each is tapped, its word spelled and the saw worked over it
		for (int t = 0; t < 3; t++) {
			for (int i = 0; i < 10 && TestGame.Sprite("greenPineTree") == null; i++) TestGame.Wait(1);
			var tree = TestGame.Sprite("greenPineTree");
			TestGame.Input(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", tree.at.x, tree.at.y));
			TestGame.Wait(2);
			Spell();
			TestGame.Wait(5);
			Saw();
		}
		Place("BluePrint(Clone)");
		TestGame.Wait(24);
		// Up to six tries stop once the log shows the cat was received.
		for (int i = 0; i < 6 && !TestGame.log.ToString().Contains("received item cat"); i++) GiveItem("cat");
		TestGame.Wait(10);
		Place("BluePrint(Clone)");
		TestGame.Wait(12);
		// what the citizens want is given, until the tutorial's bird is
		for (int i = 0; i < 12 && !TestGame.log.ToString().Contains("received item bird"); i++) {
			TestGame.Wait(6);
			GiveItem(null);
		}
		TestGame.Wait(6);
		// a tree is bought in the shop and placed
		WaitFor("ShopButton");
		TestGame.ClickAt("ShopButton");
		TestGame.Wait(3);
		TestGame.Input("click 512 384");
		Place("DecorGhost(Clone)");
		TestGame.Wait(12);
		WaitFor("CitySign");
		TestGame.ClickAt("CitySign");
		TestGame.Wait(3);
	}
}

public static class TestTown {
	// a town started in the first slot without the tutorial, as the inspector's skipTutorialOnFirstStart does
	public static void Start() {
		TestGame.Open(Scenes.Game);
		TestGame.Wait(8);
		// Set before StartGame, so the town starts without the tutorial.
		GameController.instance.skipTutorialOnFirstStart = true;
		GameController.instance.startGameController.StartGame(HelperFunctions.SaveKey.WORLD1);
		TestGame.Wait(4);
	}
}
