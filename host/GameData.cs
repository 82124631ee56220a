// The databases and the progression as the inspector holds them: one entry for each value of each enum,
// blank placeholder art, and plain values for what the first levels unlock and what the shop sells.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Names of the sound effects; BuildGame turns each one into a blank half-second AudioClip for
	/// AudioController.soundEffects, where FindClip looks it up by this exact name.
	/// </summary>
	static readonly string[] SoundEffects = {
		"Blueprint Unfolds", "Builder Guy Appears", "Coins Fly Up", "Coins appear with Stars",
		"Crane Moving (Loopable)", "Crane operation", "Cut Rope", "Fart Monster - Fart", "Fart Monster - Happy",
		"Fart Monster - Idle", "Fart Monster - Move", "Flick Away Fart Monster", "Flick Away Thief Monster",
		"General Click Sound", "General Level Up", "Hammer Banking (Singal Hit)", "Intro - Buildings pop up",
		"Item Growing (Tree pops up)", "Open Spellword", "Popping Bubble", "Sawing", "Slime Monster Flick Away",
		"Slime Monster Inflates Head", "Slime Monster Jump", "Slime Monster Leaves Slime", "Slime monster Happy",
		"Thief Monster Happy", "Thief Monster Idle", "Thief Monster Jump and Grab", "Thief Monster Roll",
		"Tickle Monster Happy", "Tickle Monster Idle", "Tickle Monster Moving", "Tickle Monster Tickle",
		"Vacuum up Slime", "Word goes into Object", "XP Goes to Counter", "saw"
	};

	/// <summary>
	/// Needs the GameController's database fields already set, which BuildGame does through Wire
	/// before calling this. Each database list gets one entry for each value that Values returns,
	/// so negative enum values get no entry. The order inside matters: the progression at the end
	/// reads back the structures built here.
	/// </summary>
	static void FillDatabases(GameController game) {
		// Every item costs 10 and starts locked; the progression below unlocks the words.
		game.itemDatabase.items = Values<ItemDatabase.Noun>().Select(n => new ItemData {
			itemType = n, sprite = Blank(n.ToString()), price = 10, unlocked = false
		}).ToList();
		// Every structure is 2 by 2, takes 10 to build, costs 100 and asks for a baker. The bakery
		// makes cake, bread and pie. Any other structure makes one noun, picked by its enum value
		// modulo the number of nouns: with value 7 and 5 nouns it gets the noun at position 2. The
		// progression below turns itemTypes[0] into the building's word.
		game.structureDatabase.structures = Values<StructureDatabase.StructureType>().Select(s => new StructureData {
			structureType = s, sprite = Blank(s.ToString()), bluePrintSprite = Blank("blueprint"), xSize = 2, ySize = 2, buildTime = 10,
			price = 100, citizenType = new List<CitizenDatabase.CitizenType> { CitizenDatabase.CitizenType.baker },
			itemTypes = s == StructureDatabase.StructureType.bakery
				? new List<ItemDatabase.Noun> { ItemDatabase.Noun.cake, ItemDatabase.Noun.bread, ItemDatabase.Noun.pie }
				: new List<ItemDatabase.Noun> { (ItemDatabase.Noun)Values<ItemDatabase.Noun>()[(int)s % Values<ItemDatabase.Noun>().Length] }
		}).ToList();
		game.citizenDatabase.citizens = Values<CitizenDatabase.CitizenType>().Select(c => new CitizenData {
			citizenType = c, sprite = Blank(c.ToString()), body = Blank("body"), bodyPickedup = Blank("body picked up"),
			headNormal = Blank("head"), headHappy = Blank("head happy"), headSad = Blank("head sad"), headPickedup = Blank("head picked up"),
			armLeft = Blank("arm"), armRight = Blank("arm"), legLeft = Blank("leg"), legRight = Blank("leg"), unlocked = true
		}).ToList();
		// The monsters share one speed, and each gets its own controller from MonsterAnimator.
		game.monsterDatabase.monsterData = Values<MonsterDatabase.MonsterType>().Select(m => new MonsterData {
			monsterType = m, sprite = Blank(m + " monster"), speed = 1f, unlocked = true, animator = MonsterAnimator()
		}).ToList();
		// Only char0 starts unlocked; the other letters open through the progression.
		game.letterDatabase.letterObjects = Values<CharType>().Select(c => new LetterData {
			charType = c, sprite = Blank(c.ToString()), outLineSprite = Blank(c + " outline"), unlocked = c == CharType.char0
		}).ToList();
		// The enum value decides the decor's price and verb. Values below 1000 cost 10 and take
		// the Saw verb; from 1000 on they cost 20 and take none. A decor starts unlocked when its
		// value is below 10 or a multiple of 1000: 7 and 2000 are open, 12 and 1001 are not.
		game.decorDatabase.decors = Values<DecorDatabase.DecorType>().Select(d => new DecorData {
			decorType = d, sprite = Blank(d.ToString()), xSize = 1, ySize = 1, buildTime = 5, price = (int)d < 1000 ? 10 : 20, unlocked = (int)d < 10 || (int)d % 1000 == 0,
			verb = (int)d < 1000 ? VerbumDatabase.Verb.Saw : VerbumDatabase.Verb.none
		}).ToList();
		// Only Road_Dirt starts unlocked, and every road gets the 16 connection pieces from
		// RoadPieces.
		game.roadDatabase.roads = Values<RoadDatabase.RoadType>().Select(r => new RoadData {
			roadType = r, sprite = Blank(r.ToString()), xSize = 1, ySize = 1, price = 5, unlocked = r == RoadDatabase.RoadType.Road_Dirt,
			roadPieces = RoadPieces(r)
		}).ToList();
		// Every verb starts unlocked, takes 3 interactions and gets its own tool controller.
		game.verbumDatabase.verbums = Values<VerbumDatabase.Verb>().Select(v => new VerbumData {
			verbType = v, sprite = Blank(v + " tool"), interactionCounts = 3, offset = new Vector2(1, 0), unlocked = true, animator = ToolAnimator()
		}).ToList();

		// A Database component of type T reads its config from a file named "T.json".
		foreach (var database in game.GetComponents<Database>()) database.configFileName = database.GetType().Name + ".json";

		// The verb tool is a prefab that can be dragged in the lower GUI; its collider lets it be
		// picked up.
		var tool = Pre("VerbTool", typeof(Dragable), typeof(Animator));
		Sprite(tool, "tool");
		tool.AddComponent<BoxCollider2D>();
		tool.GetComponent<Dragable>().position = Interactable.Position.LowerGUI;
		game.verbumDatabase.verbToolObject = tool;
		var exitPrefab = Pre("ExitButton", typeof(ExitButton));
		Sprite(exitPrefab, "exit");
		exitPrefab.AddComponent<BoxCollider2D>();
		exitPrefab.GetComponent<Clickable>().position = Interactable.Position.LowerGUI;
		exitPrefab.layer = Interactable.guiLayer;
		// where the build meter stands, hidden while a verb is done: clear of the tool, which comes out beside what it works on
		exitPrefab.transform.position = guiOrigin + new Vector3(-6, 5, 0);
		game.verbumDatabase.exitButton = exitPrefab;

		// what each level opens: an area the level before its first building; a building with its letters, words
		// and citizen; the level after, decor and a road. The tutorial's words and the bakery's cake ask for a alone
		// until its bird asks for b at level 3; the lite levels' monsters bring clean (2), cut (3), break (4),
		// blow and pop (5).
		const string letterOrder = "osnbtuplcierdkwfghjmqvxyzæøå";
		var areas = new List<AreaData>();
		int level = 1;
		// Level starts at 1 and rises by 2 for each building, two buildings to an area. Area0
		// opens at level 0 with buildings at levels 1 and 3, and their decor and roads follow at 2
		// and 4. Area1 then opens at 4, with buildings at 5 and 7.
		foreach (var area in Values<Globals.AreaLevel>()) {
			// level is still the first building level of this area, so level - 1 is the level just
			// before it: 4 for area1, whose first building comes at 5.
			var data = new AreaData { areaLevel = area, levelToUnlockArea = area == Globals.AreaLevel.area0 ? 0 : level - 1, levelUpBuildingData = new List<LevelupBuildingData>() };
			for (int b = 0; b < 2; b++, level += 2) {
				// The building's index is its place across all areas: area0 holds 0 and 1, area1
				// holds 2 and 3.
				int index = data.levelUpBuildingData.Count + 2 * (int)area;
				var building = new LevelupBuildingData { levelToUnlock = level, structureType = (StructureDatabase.StructureType)index };
				// With index 2, Skip(6).Take(3) gives the seventh to ninth characters;
				// CharToAlphabetPosition turns each character into its CharType.
				building.levelLetters.AddRange(letterOrder.Skip(3 * index).Take(3).Select(c => new LevelupLetterData { levelToUnlock = level, charType = (CharType)HelperFunctions.CharToAlphabetPosition(c) }));
				// Looks the structure up in the list filled above, so the structures must be built
				// before this loop runs.
				building.levelWords.Add(new LevelupWordData { levelToUnlock = level, itemType = game.structureDatabase.GetStructure(building.structureType).itemTypes[0] });
				// Building 1 also unlocks the word bird.
				if (index == 1) building.levelWords.Add(new LevelupWordData { levelToUnlock = level, itemType = ItemDatabase.Noun.bird });
				// The citizen is the one whose enum value equals the building index.
				building.levelCitizen.Add(new LevelupCitizenData { levelToUnlock = level, citizenType = (CitizenDatabase.CitizenType)index });
				// Takes the decor at position 10 + index in the list of values, not the one with
				// that enum value, and unlocks it one level after the building.
				building.levelDecor.Add(new LevelupDecorData { levelToUnlock = level + 1, decorType = Values<DecorDatabase.DecorType>()[10 + index] });
				// Building i unlocks the road with enum value i + 1 while one exists: with three
				// road values, buildings 0 and 1 unlock roads 1 and 2, and building 2 unlocks
				// none.
				if (index < Values<RoadDatabase.RoadType>().Length - 1) {
					building.levelRoad.Add(new LevelupRoadData { levelToUnlock = level + 1, roadType = (RoadDatabase.RoadType)(index + 1) });
				}
				data.levelUpBuildingData.Add(building);
			}
			areas.Add(data);
		}
		game.progressionSystem.areaData = areas;
		game.progressionSystem.maxLevelForLiteVersion = 6;
		// One blocker for each area except area0, which is open from level 0.
		game.progressionSystem.levelBlockers = Values<Globals.AreaLevel>().Skip(1).Select(a => Obj("LevelBlocker " + a, null, typeof(LevelBlocker)).GetComponent<LevelBlocker>()).ToList();
	}

	// a piece for each set of sides a road joins on (north east, north west, south east, south west), named after its shape
	static List<ConnectionPiece> RoadPieces(RoadDatabase.RoadType road) {
		// Bit i of the mask m stands for sides[i]: bit 0 NE, 1 NW, 2 SE, 3 SW. The 16 masks cover
		// every set of sides.
		var sides = new[] { "NE", "NW", "SE", "SW" };
		return Enumerable.Range(0, 16).Select(m => {
			var on = sides.Where((s, i) => (m >> i & 1) == 1).ToArray();
			// The shape follows the number of joined sides. Two sides make a straight only for the
			// opposite pairs, 9 (NE and SW) and 6 (NW and SE); any other pair is a corner. With m
			// = 5 (NE and SE) on Road_Dirt, the sprite is "Road_Dirt corner NE SE".
			var shape = new[] { "single", "end", m == 9 || m == 6 ? "straight" : "corner", "T", "crossing" }[on.Length];
			return new ConnectionPiece { northEast = (m & 1) != 0, northWest = (m & 2) != 0, southEast = (m & 4) != 0, southWest = (m & 8) != 0, sprite = Blank(road + " " + shape + " " + string.Join(" ", on)) };
		}).ToList();
	}

	/// <summary>
	/// Two one-second states: the Idle parameter leads into idle, and idle goes on to walk with no
	/// condition.
	/// </summary>
	static RuntimeAnimatorController MonsterAnimator() {
		var controller = new RuntimeAnimatorController();
		controller.AddState("walk", "Walking", 1f);
		controller.AddState("idle", "Idle", 1f);
		controller.AddTransition(null, "idle", "Idle");
		controller.AddTransition("idle", "walk", null);
		return controller;
	}

	// a tool rests until it is used; the vacuum works for a while from its start, and rests full when it ends;
	// the hammer's blow lands at the end of its swing
	static RuntimeAnimatorController ToolAnimator() {
		var controller = new RuntimeAnimatorController();
		controller.AddState("empty", "Empty", 0f);
		controller.AddState("working", "Working", 3f);
		controller.AddState("full", "Idle", 0f);
		// The hammer state has no clip name and lasts 0.3; its HammerHitRock event is where the
		// blow lands.
		controller.AddState("hammer", "", 0.3f);
		controller.AddEvent("hammer", "HammerHitRock");
		controller.AddTransition(null, "working", "Start");
		controller.AddTransition(null, "working", "Advance");
		controller.AddTransition(null, "hammer", "hammer_active");
		controller.AddTransition("hammer", "empty", "hammer_passive");
		controller.AddTransition("working", "full", null);
		return controller;
	}

	/// <summary>
	/// The state and parameter names match CitizenAnimator.playAnimation, whose setter sets a bool
	/// of each name. Happy, sad and tickled go back to walk on "walk". Picked up and fly pass first
	/// through a 0.3 dropped state, which then goes on to walk with no condition.
	/// </summary>
	static RuntimeAnimatorController CitizenAnimatorController() {
		var controller = new RuntimeAnimatorController();
		controller.AddState("walk", "Walking", 1f);
		foreach (var s in new[] { "happy", "sad", "pickedup", "fly", "tickled" }) {
			controller.AddState(s, s, 1f);
			controller.AddTransition(null, s, s);
			if (s != "pickedup" && s != "fly") controller.AddTransition(s, "walk", "walk");
		}
		controller.AddState("dropped", "Dropped", 0.3f);
		controller.AddTransition("pickedup", "dropped", "walk");
		controller.AddTransition("fly", "dropped", "walk");
		controller.AddTransition("dropped", "walk", null);
		return controller;
	}
}
