// The game scene "scene" as the editor holds it: cameras, the GameController object with its controllers and
// databases, the grid, the GUI, the prefabs the controllers instantiate and the Resources they load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	static readonly Vector3 guiOrigin = new Vector3(1000, 0, 0);

	static void BuildGame() {
		// cameras
		var mainCamera = Camera(Obj("Main Camera", null), 6f);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(5, 6, -10);
		var controls = mainCamera.AddComponent<MainCameraControls>();
		controls.startScreenPosition = new Vector3(5, 6, 0);
		var panning = mainCamera.AddComponent<CameraPanning>();
		controls.cameraPanning = panning;
		panning.moveTime = 2f;
		panning.areaPannings = Values<Globals.AreaLevel>().Select(a => {
			var point = Obj("Bezier " + a, null, typeof(BezierPointContainer));
			point.transform.position = new Vector3(5 + 10 * (int)a, 6, 0);
			return new AreaPanning { areaLevel = a, bezierPoints = new List<BezierPointContainer> { point.GetComponent<BezierPointContainer>() } };
		}).ToList();

		var guiCamera = Camera(Obj("GUICamera", null, typeof(GUICamera)), 6f);
		guiCamera.transform.position = guiOrigin + new Vector3(0, 0, -10);
		guiCamera.GetComponent<Camera>().depth = 1;
		Resources.Register("Objects/GUICamera", guiCamera);
		// the shop's menu: the item the camera looks at is drawn in the middle of the screen, the others to its right
		var menuCamera = Camera(Obj("MenuCamera", null, typeof(MenuCamera)), 10f);
		menuCamera.transform.position = new Vector3(0, -100, -10);
		menuCamera.GetComponent<Camera>().depth = 2;
		var particleCamera = Camera(Obj("ParticleCamera", null, typeof(ParticleCamera)), 6f);
		particleCamera.GetComponent<ParticleCamera>().fireworkPrefab = Pre("Firework", typeof(Firework), typeof(SpriteRenderer));
		Resources.Register("Objects/ParticleCamera", particleCamera);

		// the game's controllers, on one object
		var gc = Obj("GameController", null);
		var game = gc.AddComponent<GameController>();
		gc.AddComponent<VerbumDatabase>();
		gc.AddComponent<FartCageController>();
		gc.AddComponent<ItemController>();
		gc.AddComponent<WordController>();
		gc.AddComponent<StartScreenController>();
		gc.AddComponent<StartGameController>();
		Wire(game);
		game.versionNumber = "1.0";
		game.firstStart = true;
		Resources.Register("Controllers/GameController", gc);

		FillDatabases(game);
		BuildGrid(game);
		BuildControllers(game);
		BuildGUI(game);

		// the services
		var audio = Obj("AudioController", null, typeof(AudioController)).GetComponent<AudioController>();
		audio.soundEffects = SoundEffects.Select(n => new AudioClip { name = n, length = 0.5f }).ToList();
		var coins = Obj("CoinController", null, typeof(CoinController)).GetComponent<CoinController>();
		coins.coinPrefab = CoinPrefab();
		Obj("ServerCommunication", null, typeof(ServerCommunication));
		Obj("EditController", null, typeof(EditController));
		BuildCrossPromotion();

		var shop = Obj("ShopController", null, typeof(ShopController)).GetComponent<ShopController>();
		shop.menuItemWidth = 1;
		var menuItem = Pre("MenuItem", typeof(MinimoMenuItem));
		Sprite(menuItem, "menu item");
		menuItem.AddComponent<BoxCollider2D>();
		menuItem.layer = Interactable.menuLayer;
		menuItem.GetComponent<Clickable>().position = Interactable.Position.UpperGUI;
		shop.menuItemPrefab = menuItem;
		var menu = Obj("ShopMenu", null);
		menu.transform.position = new Vector3(0, -100, 0);
		// a row for each category, out of the camera's view of the others
		shop.natureParent = Obj("Nature", menu.transform);
		shop.roadsParent = Obj("Roads", menu.transform);
		shop.roadsParent.transform.localPosition = new Vector3(0, -30, 0);
		shop.structuresParent = Obj("Structures", menu.transform);
		shop.structuresParent.transform.localPosition = new Vector3(0, -60, 0);
		shop.cityDecorParent = Obj("CityDecor", menu.transform);
		shop.cityDecorParent.transform.localPosition = new Vector3(0, -90, 0);
		Resources.Register("Controllers/ShopController", shop.gameObject);
		var shopGUI = MainGUI.instance.shopGUI;
		shopGUI.shoppingBag.menu = menu;
		// the tabs show with the menu, where the GUI camera draws them
		foreach (var tab in new[] { shopGUI.natureTab, shopGUI.roadsTab, shopGUI.structuresTab, shopGUI.cityDecorTab }) tab.transform.parent = menu.transform;
		menu.SetActive(false);

		var pathFinding = Obj("PathFindingController", null, typeof(PathFindingController)).GetComponent<PathFindingController>();
		pathFinding.straightMoveCost = 10;
		pathFinding.diagonalMoveCost = 14;
		Resources.Register("Controllers/PathFindingController", pathFinding.gameObject);

		var tutorial = Obj("TutorialController", null, typeof(TutorialController)).GetComponent<TutorialController>();
		var finger = Obj("Finger", null, typeof(Tutorial_Finger));
		Sprite(finger, "finger");
		tutorial.finger = finger.GetComponent<Tutorial_Finger>();
		tutorial.finger.fingerUpSprite = Blank("finger up");
		tutorial.finger.fingerDownSprite = Blank("finger down");
		finger.SetActive(false);
		var treeSpawners = Obj("TutorialTrees", null);
		tutorial.treeSpawns = new[] { 2f, 4f, 6f }.Select(x => {
			var spawner = Obj("TreeSpawner", treeSpawners.transform, typeof(DecorSpawner)).GetComponent<DecorSpawner>();
			spawner.decorType = DecorDatabase.DecorType.greenPineTree;
			spawner.transform.position = new Vector3(x, 3, 3);
			return spawner;
		}).ToList();
		Resources.Register("Controllers/TutorialController", tutorial.gameObject);

		// a developer's scene has the test setup in it, its debug keys on
		var test = Obj("TestSetup", null, typeof(TestSetup)).GetComponent<TestSetup>();
		test.enableDebugKeys = true;
		test.mouseTex = Blank("mouse").texture;
		test.structures = new List<StructureDatabase.StructureType> { StructureDatabase.StructureType.bakery };
		test.structurePositions = new List<Vector2> { new Vector2(4, 2) };
		test.citizens = new List<CitizenDatabase.CitizenType> { CitizenDatabase.CitizenType.baker };
		test.items = new List<ItemDatabase.Noun> { ItemDatabase.Noun.bread };
		test.monsters = Values<MonsterDatabase.MonsterType>().ToList();

		var localization = Pre("LocalizationController", typeof(LocalizationController)).GetComponent<LocalizationController>();
		localization.stringFiles = new[] { (TextAsset)Resources.Load("Localization/English/Strings", typeof(TextAsset)) };
		// the path lists that the editor's "Build Path Lists" keeps in the prefab, with a blank clip for each sound that
		// the game asks for by name in each language: an item's key and its word, a letter's sounds
		localization.BuildPathLists();
		var audioPaths = new List<string>();
		foreach (var language in localization.languages) {
			var strings = ((TextAsset)Resources.Load("Localization/" + language + "/Strings", typeof(TextAsset))).text.Split('\n')
				.Where(l => !l.StartsWith("//") && l.Contains(":")).Select(l => l.Split(new[] { ':' }, 2))
				.GroupBy(p => p[0].Trim()).ToDictionary(g => g.Key, g => g.First()[1].Trim());
			var names = Values<ItemDatabase.Noun>().SelectMany(n => new[] { n.ToString(), strings[n.ToString()].ToLower() })
				.Concat(Values<CharType>().SelectMany(c => new[] { strings[c.ToString()] + "_phonetic1", strings[c.ToString()] + "_alphabet" }));
			foreach (var name in names.Distinct()) {
				Resources.Register("Localization/" + language + "/Audio/" + name, new AudioClip { name = name, length = 0.5f });
				if (!audioPaths.Contains("Audio/" + name)) audioPaths.Add("Audio/" + name);
			}
		}
		localization.audioPaths = audioPaths.ToArray();
		Resources.Register("Standard/EditMode/LocalizationController", localization.gameObject);

		var shadow = Pre("shadow", typeof(Shadow));
		Sprite(shadow, "shadow");
		Resources.Register("InScene/shadow", shadow);
	}

	// the inspector's references from the GameController to its components
	static void Wire(GameController game) {
		foreach (var field in typeof(GameController).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType) && !f.IsStatic))
			field.SetValue(game, game.GetComponent(field.FieldType));
	}
}
