// One test for each job the game offers, through the game's own code as the host joins it.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void Intro_PlaysTheVideoThenLoadsTheGameScene() {
		TestGame.Open(Scenes.Intro);
		TestGame.Wait(2);
		Assert.Equal(Scenes.Intro, PlayerLoop.loadedScene);
		Assert.True(Object.FindObjectOfType<IntroScreen>().video.GetCurrentAnimatorStateInfo(0).IsName("video"));
		TestGame.Wait(4);
		Assert.Equal(Scenes.Game, PlayerLoop.loadedScene);
	}

	[Fact]
	public void RestartWithAnAd_TheLiteVersionShowsAnAdThenLoadsTheLevel() {
		TestGame.Open(Scenes.First);
		TestGame.Wait(0.5f);
		Assert.Equal(Scenes.First, PlayerLoop.loadedScene);
		Assert.True(UnityEngine.Advertisements.Advertisement.isShowing);
		TestGame.Wait(1);
		Assert.Equal(Scenes.Intro, PlayerLoop.loadedScene);
	}

	[Fact]
	public void StartScreen_ShowsTheShippedTownAndTheFourMonsters() {
		TestGame.Open(Scenes.Game);
		TestGame.Wait(8);
		Assert.True(game.isStartScreen);
		Assert.Equal(2, game.buildingController.buildingsInScene.Count);
		Assert.Equal(5, game.roadController.roadsInScene.Count);
		Assert.Equal(2, game.citizenController.citizenObjectsInScene.Count);
		Assert.Equal(4, game.monsterController.monstersObjectsInScene.Select(m => m.monsterType).Distinct().Count());
	}

	[Fact]
	public void NewGame_InAnEmptySlotPlaysTheTutorialToItsEnd() {
		TestGame.Open(Scenes.Game);
		TestGame.Wait(8);
		Assert.DoesNotContain(TestGame.Look(), s => s.name == "Finger");
		TestGame.Input("click 512 256");
		TestGame.Input("click 448 160");
		TestGame.Wait(10);
		Assert.Equal(HelperFunctions.SaveKey.WORLD1, game.stateController.saveKey);
		Assert.True(TutorialController.instance.tutorialRunning);
		Assert.Equal(6, game.roadController.roadsInScene.Count);
		// the finger taps the tree that the tutorial asks for
		var tree = TestGame.Sprite("greenPineTree").at;
		Assert.Equal(tree + new Vector2(0, 64), TestGame.At("Finger"));

		Tutorial.Play();
		Assert.False(TutorialController.instance.tutorialRunning);
		Assert.DoesNotContain(TestGame.Look(), s => s.name == "Finger");
		Assert.Equal(2, game.buildingController.buildingsInScene.Count);
		Assert.True(game.citySignController.inGameSign.gameObject.activeSelf);
		// the town takes touches: a citizen's bubble gives its word, and a sky letter is dragged
		TestGame.Wait(10);
		for (int i = 0; i < 30 && TestGame.Look().All(s => s.name != "QuestionLetter(Clone)"); i++) {
			var bubble = TestGame.Look().FirstOrDefault(s => s.name == "item" && s.sprite != "wanted item");
			if (bubble != null) TestGame.Input("click " + bubble.at.x + " " + bubble.at.y);
			TestGame.Wait(1);
		}
		Assert.Contains(TestGame.Look(), s => s.name == "QuestionLetter(Clone)");
		var letter = TestGame.Look().First(s => s.name.StartsWith("SkyLetter") && Tutorial.OnScreen(s));
		TestGame.Drag(letter, letter.at - new Vector2(0, 100));
		Assert.Contains(TestGame.Look(), s => s.name == letter.name && Vector2.Distance(s.at, letter.at - new Vector2(0, 100)) < 8);
	}
}

public class TownJobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void SavingAndContinuing_ATownSavedAfterItsTutorialIsLoadedBackInItsSlot() {
		TestGame.StartNewGame();
		Tutorial.Play();
		// slime laid with S where the mouse is, off the tiles' centres, two points on some tiles
		for (int x = 300; x < 760; x += 23) {
			TestGame.Input("click " + x + " " + (200 + x % 50));
			TestGame.Input("key S");
		}
		TestGame.Input("key M");
		TestGame.Input("key X");
		int slime = TestGame.Look().Count(s => s.name.StartsWith("Slime_"));
		Assert.True(slime > 1);
		int coins = CoinController.instance.coins, xp = (int)game.progressionSystem.xp;
		var buildings = game.buildingController.buildingsInScene.Select(b => b.structureData.structureType).ToList();
		int citizens = game.citizenController.citizenObjectsInScene.Count, decors = game.decorController.decorInScene.Count;
		var words = game.wordController.words.Select(w => w.itemType).ToList();

		TestGame.ContinueSaved();
		TestGame.Wait(6);
		Assert.False(TutorialController.instance.tutorialRunning);
		Assert.Equal(coins, CoinController.instance.coins);
		Assert.Equal(xp, (int)game.progressionSystem.xp);
		Assert.Equal(buildings, game.buildingController.buildingsInScene.Select(b => b.structureData.structureType));
		Assert.Equal(6, game.roadController.roadsInScene.Count);
		Assert.Equal(decors, game.decorController.decorInScene.Count);
		Assert.Equal(citizens, game.citizenController.citizenObjectsInScene.Count);
		Assert.Equal(words, game.wordController.words.Select(w => w.itemType));
		Assert.Equal(slime, TestGame.Look().Count(s => s.name.StartsWith("Slime_")));
		Assert.Equal(slime, game.stateController.gameState.slime.Count);
		Assert.DoesNotContain("Could add slime", TestGame.log.ToString());
	}

	[Fact]
	public void Letters_OvensBakeTheUnlockedLettersAndEachOpenAreasOvenBakes() {
		TestTown.Start();
		TestGame.LevelUpTo(game.progressionSystem.areaData[1].levelToUnlockArea);
		System.Func<bool> area1Bakes = () => game.lettersController.skyLettersInScene.Any(l => l.transform.position.x > game.ovenController.OvenFromArea(Globals.AreaLevel.area1).transform.position.x - 3);
		TestGame.Wait(30);
		var unlocked = game.letterDatabase.allUnlockedletters.Select(c => c.ToString()).ToList();
		Assert.True(unlocked.Count > 4);
		var letters = TestGame.Look().Where(s => s.name.StartsWith("SkyLetter")).ToList();
		Assert.True(letters.Count >= game.lettersController.minimumLettersInTheSky);
		Assert.All(letters, l => Assert.Contains(l.sprite, unlocked));
		Assert.True(area1Bakes());

		// a town continued with area 1 open bakes there too
		TestGame.Input("key X");
		TestGame.ContinueSaved();
		TestGame.Wait(40);
		Assert.Equal(Globals.AreaLevel.area1, game.progressionSystem.areaLevel);
		Assert.True(area1Bakes());
	}

	[Fact]
	public void Coins_BounceOutAndAreCountedWhenTheyReachTheCounter() {
		TestTown.Start();
		CoinController.instance.SpawnCoins(new Vector3(5, 2, 0), 3);
		Assert.Equal(0, CoinController.instance.coins);
		TestGame.Wait(10);
		Assert.Equal(3, CoinController.instance.coins);
		Assert.Empty(Object.FindObjectsOfType<Coin>());
	}
}

public class PlayJobTests {
	static GameController game { get { return GameController.instance; } }


	// a town with a bakery and a citizen who wants bread
	public static Citizen TownWithHungryCitizen() {
		TestTown.Start();
		game.buildingController.AddNewBuilding(new Vector2(4, 3), StructureDatabase.StructureType.bakery);
		var citizen = game.citizenController.AddNewCitizen(new Vector2(5, 2), CitizenDatabase.CitizenType.baker);
		TestGame.Wait(1);
		citizen.wantsItemType = ItemDatabase.Noun.bread;
		return citizen;
	}

	[Fact]
	public void Spelling_TheRightLettersAnswerTheWordAndAWrongOneIsRefused() {
		var citizen = TownWithHungryCitizen();
		TestGame.Click(citizen.itemClickable.transform.position, Camera.main);
		var spellword = game.lettersController.spellword;
		Assert.NotNull(spellword);
		Assert.Equal("bread", TestGame.Word());
		TestGame.Wait(1);

		var wrong = TestGame.NewSkyLetter(CharType.char25);
		var question = spellword.GetUnanswerQuestionLetter();
		TestGame.Drag(wrong.transform.position, question.transform.position);
		Assert.False(question.answered);
		Assert.Equal(1, game.stateController.gameState.words.Find(w => w.itemType == ItemDatabase.Noun.bread).timesSpelledIncorrectly);

		while (spellword.GetUnanswerQuestionLetter() != null) {
			question = spellword.GetUnanswerQuestionLetter();
			var right = TestGame.NewSkyLetter(question.charType);
			TestGame.Drag(right.transform.position, question.transform.position);
			Assert.True(question.answered);
		}
		TestGame.Wait(6);
		Assert.Equal(1, game.stateController.gameState.words.Find(w => w.itemType == ItemDatabase.Noun.bread).timesSpelledCorrectly);
		Assert.Contains(game.itemController.skyItemsInScene, i => i.item.itemType == ItemDatabase.Noun.bread);
	}

	[Fact]
	public void Items_ASkyItemDraggedToTheCitizenWhoWantsItPaysCoinsAndXp() {
		var citizen = TownWithHungryCitizen();
		var item = game.itemController.AddNewSkyItem(game.itemDatabase.GetItem(ItemDatabase.Noun.bread), game.buildingController.buildingsInScene[0].transform, citizen);
		TestGame.Wait(1);
		float xp = game.progressionSystem.xp;
		TestGame.Drag(item.transform.position, citizen.transform.position);
		Assert.Equal(ItemDatabase.Noun.none, citizen.wantsItemType);
		TestGame.Wait(10);
		Assert.True(CoinController.instance.coins > 0);
		Assert.True(game.progressionSystem.xp > xp);
		Assert.DoesNotContain(item, game.itemController.skyItemsInScene);

		// three of a kind make one of the next tier, which does not merge with the lower tier (cakes from the O key)
		for (int i = 0; i < 5; i++) TestGame.Input("key O");
		TestGame.Wait(5);
		Assert.Equal(new[] { SkyItem.SkyItemTier.tier1, SkyItem.SkyItemTier.tier1, SkyItem.SkyItemTier.tier2 },
			game.itemController.skyItemsInScene.Where(i => i.item.itemType == ItemDatabase.Noun.cake).Select(i => i.skyItemTier).OrderBy(t => t));
	}

	[Fact]
	public void Shop_RefusesWhatTheCoinsCannotBuyAndPlacesWhatIsBoughtInEachCategory() {
		TestTown.Start();
		TestGame.ClickAt("ShopButton");
		Assert.True(ShopController.instance.menuOpen);
		TestGame.Input("click 512 384");
		Assert.Null(game.buildingController.activeGhostStructure);

		TestGame.Input("key M");
		int before = game.decorController.decorInScene.Count, roads = game.roadController.roadsInScene.Count;
		int x = 320;
		foreach (var tab in new[] { "NatureTab", "RoadsTab", "StructuresTab", "CityDecorTab" }) {
			if (!ShopController.instance.menuOpen) TestGame.ClickAt("ShopButton");
			TestGame.ClickAt(tab);
			TestGame.Input("click 512 384");
			var ghost = TestGame.At(tab == "RoadsTab" ? "RoadGhost(Clone)" : "DecorGhost(Clone)");
			TestGame.Input("drag " + ghost.x + " " + ghost.y + " " + x + " " + (ghost.y + 96));
			x += 96;
			TestGame.ClickAt("Confirm");
			TestGame.Wait(1);
		}
		Assert.False(game.interaction.IsBuildMode());
		Assert.Equal(roads + 1, game.roadController.roadsInScene.Count);
		var bought = game.decorController.decorInScene.Skip(before).ToList();
		Assert.Equal(new[] { DecorDatabase.DecorCategory.nature, DecorDatabase.DecorCategory.structure, DecorDatabase.DecorCategory.cityDecor },
			bought.Select(d => d.decorData.GetCategory()));
		Assert.Equal(100 - 10 - 2 * 20 - 5, CoinController.instance.coins);
		Assert.Equal(Structure.StructureState.StructureConstruction, bought[2].state);
		TestGame.Wait(bought[2].decorData.buildTime + 1);
		Assert.Equal(Structure.StructureState.StructureNormal, bought[2].state);
	}

	[Fact]
	public void Roads_JoinTheirNeighboursIntoShapes() {
		TestTown.Start();
		System.Func<float, float, Road> add = (x, y) => game.roadController.AddRoad(new Vector2(x, y), game.roadDatabase.GetRoadData(RoadDatabase.RoadType.Road_Dirt));
		var center = add(6, 2);
		var northEast = add(6.5f, 2.25f);
		Assert.Equal("Road_Dirt end NE", center.spriteRenderer.sprite.name);
		add(5.5f, 1.75f);
		Assert.Equal("Road_Dirt straight NE SW", center.spriteRenderer.sprite.name);
		add(5.5f, 2.25f);
		Assert.Equal("Road_Dirt T NE NW SW", center.spriteRenderer.sprite.name);
		add(6.5f, 1.75f);
		Assert.Equal("Road_Dirt crossing NE NW SE SW", center.spriteRenderer.sprite.name);
		Assert.Equal("Road_Dirt end SW", northEast.spriteRenderer.sprite.name);
		var lone = add(8, 1);
		Assert.Equal("Road_Dirt single ", lone.spriteRenderer.sprite.name);
	}
}

public class ProgressJobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void XpAndLevels_EachLevelShowsAllItUnlocksAndItsCitizensComeToTown() {
		TestTown.Start();
		int cap = game.progressionSystem.maxLevelForLiteVersion;
		var pictures = new[] { "BuildingUnlock", "RoadUnlock", "LetterUnlock", "ItemUnlock", "CitizenUnlock" };
		var screens = new System.Collections.Generic.List<string>();
		// the letters, words and decor that a level lists, by the names of their pictures
		System.Func<int, string[]> listed = l => game.progressionSystem.areaData.SelectMany(a => a.levelUpBuildingData).SelectMany(b =>
			b.levelLetters.Where(d => d.levelToUnlock == l).Select(d => d.charType.ToString())
			.Concat(b.levelWords.Where(d => d.levelToUnlock == l).Select(d => d.itemType.ToString()))
			.Concat(b.levelDecor.Where(d => d.levelToUnlock == l).Select(d => d.decorType.ToString()))).OrderBy(n => n).ToArray();
		// L gives xp up to the lite version's cap; each unlock screen shows in turn, and each building's blueprint is placed
		for (int i = 0; i < 30 && game.progressionSystem.GetLevel() < cap; i++) {
			int level = game.progressionSystem.GetLevel();
			TestGame.Input("key L");
			if (game.progressionSystem.GetLevel() == level) continue;
			string shown = (level + 1) + ":";
			var pictured = new System.Collections.Generic.SortedSet<string>();
			for (int t = 0; t < 120; t++) {
				var seen = TestGame.Look();
				var screen = seen.FirstOrDefault(s => s.name.EndsWith("Background") && s.name != "Background");
				if (screen != null && !shown.EndsWith(screen.name)) shown += " " + screen.name;
				pictured.UnionWith(seen.Where(s => s.name.StartsWith("LetterUnlock") || s.name.StartsWith("ItemUnlock")).Select(s => s.sprite));
				if (seen.Any(s => s.name == "BluePrint(Clone)")) Tutorial.Place("BluePrint(Clone)");
				TestGame.Wait(0.25f);
			}
			screens.Add(shown);
			Assert.Equal(listed(level + 1), pictured);
			Assert.DoesNotContain(TestGame.Look(), s => pictures.Any(p => s.name.StartsWith(p)));
			Assert.False(game.interaction.IsBuildMode());
		}
		// as the level data lists them: a building with its letters, words and citizen, the level after its road and decor
		Assert.Equal(Enumerable.Range(1, cap).Select(l => l + ":" + (l % 2 == 1 ? " BuildingBackground LettersBackground ItemsBackground CitizensBackground" : " RoadBackground LettersBackground")), screens);
		Assert.Equal(cap, game.progressionSystem.GetLevel());
		Assert.DoesNotContain("No sound named", TestGame.log.ToString());
		// the GUI the player had is back after the fart monster's visit, and the shop opens
		Assert.All(new[] { "CoinDisplay", "ShopButton", "BuildMeter" }, name => Assert.Contains(TestGame.Look(), s => s.name == name));
		TestGame.ClickAt("ShopButton");
		Assert.True(ShopController.instance.menuOpen);
		Assert.Equal(new[] { StructureDatabase.StructureType.bakery, StructureDatabase.StructureType.chineseRestaurant, StructureDatabase.StructureType.farm },
			game.buildingController.buildingsInScene.Select(b => b.structureData.structureType));
		Assert.Equal(new[] { (CitizenDatabase.CitizenType)0, (CitizenDatabase.CitizenType)1, (CitizenDatabase.CitizenType)2 },
			game.citizenController.citizenObjectsInScene.Select(c => c.citizenType));
		Assert.True(game.letterDatabase.IsCharUnlocked(CharType.char15));
		Assert.True(game.itemDatabase.GetItem(ItemDatabase.Noun.bird).unlocked);
		Assert.False(game.pauseGame);
	}

	[Fact]
	public void Areas_OpenAtTheirLevelAndTheLiteVersionStopsAtItsCap() {
		TestTown.Start();
		float width = MainCameraControls.instance.levelSize.width;
		TestGame.LevelUpTo(game.progressionSystem.areaData[1].levelToUnlockArea);
		Assert.Equal(4, game.progressionSystem.GetLevel());
		Assert.True(TheGrid.instance.regions[1].unlocked);
		Assert.True(MainCameraControls.instance.levelSize.width > width);
		// no input passes the lite version's cap
		TestGame.Input("set GameController maxLevelForLiteVersion 99");
		Assert.Contains("No field maxLevelForLiteVersion", TestGame.log.ToString());
		for (int i = 0; i < 20; i++) TestGame.Input("key L");
		Assert.Equal(game.progressionSystem.maxLevelForLiteVersion, game.progressionSystem.GetLevel());
	}

	[Fact]
	public void DebugSetup_KeysAddCoinsXpSlimeAndSaveTheDatabases() {
		TestTown.Start();
		TestGame.Input("key M");
		Assert.Equal(100, CoinController.instance.coins);
		TestGame.Input("key G");
		Assert.True(TheGrid.instance.showGrid);
		UnityEngine.Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(6, 2, 0));
		TestGame.Input("key S");
		Assert.NotNull(TheGrid.instance.GetTileAtWorldPosition(new Vector2(6, 2)).connectStructure as Slime);
		// what K writes in this run
		var config = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "configFilesJson", "ItemDatabase.json");
		if (System.IO.File.Exists(config)) System.IO.File.Delete(config);
		TestGame.Input("key K");
		Assert.Contains("\"bread\"", System.IO.File.ReadAllText(config));
	}

	[Fact]
	public void DayAndNight_TheSunAndMoonMoveWithGameTimeAndTheDayComesRound() {
		TestTown.Start();
		var day = game.dayNightControl;
		// over a day the sun and the moon each come near the top of the screen, and the night sky comes and goes
		float sun = 0, moon = 0, night = 0, lowestSun = 768;
		for (int i = 0; i < 100; i++) {
			var seen = TestGame.Look();
			var s = seen.Single(x => x.name == "Sun").at.y;
			var m = seen.Single(x => x.name == "Moon").at.y;
			Assert.InRange(s, 0, 768);
			Assert.InRange(m, 0, 768);
			sun = System.Math.Max(sun, s);
			moon = System.Math.Max(moon, m);
			lowestSun = System.Math.Min(lowestSun, s);
			night = System.Math.Max(night, day.nightSky.color.a - day.sunRays.color.a);
			TestGame.Wait(1);
		}
		Assert.InRange(sun, 680, 768);
		Assert.InRange(moon, 680, 768);
		Assert.True(lowestSun < sun - 200);
		Assert.True(night > 0.9f);
	}

	[Fact]
	public void Camera_FollowsTheFingerAndStaysInTheLevel() {
		TestTown.Start();
		TestGame.LevelUpTo(game.progressionSystem.areaData[1].levelToUnlockArea);
		var camera = MainCameraControls.instance;
		TestGame.Input("drag 200 330 900 330");
		// a drag of 200 pixels moves the town 200 pixels
		var oven = TestGame.At("Oven_1");
		TestGame.Input("drag 600 330 400 330");
		Assert.Equal(oven.x - 200, TestGame.At("Oven_1").x, 0);
		for (int i = 0; i < 3; i++) TestGame.Input("drag 900 330 200 330");
		Assert.Equal(camera.levelSize.xMax, camera.transform.position.x + camera.zoom * 4f / 3f, 2);
		// far drags up and down, at the zoom the town is played at, leave its rows and the sky letters on the screen
		foreach (var drag in new[] { "drag 512 450 512 50", "drag 512 50 512 450" }) {
			for (int i = 0; i < 3; i++) TestGame.Input(drag);
			var seen = TestGame.Look();
			Assert.InRange(seen.Single(s => s.name == "Oven_1").at.y, 0, 768);
			Assert.InRange(Camera.main.WorldToScreenPoint(TheGrid.instance.transform.position).y, -1, 768);
			Assert.Contains(seen, s => s.name.StartsWith("SkyLetter") && s.at.y > 560 && s.at.y < 768);
		}
	}
}

public class ServiceJobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void Language_SwitchingReloadsTheStringsLabelsAndWordAudioAndIsKept() {
		var citizen = PlayJobTests.TownWithHungryCitizen();
		// the shop's tabs show with the shop
		Assert.DoesNotContain(TestGame.Look(), s => s.name == "NatureTab");
		TestGame.ClickAt("ShopButton");
		Assert.Equal("\"Nature\"", TestGame.Look().Single(s => s.name == "NatureTabText").sprite);
		TestGame.Input("hold Q");
		TestGame.Input("key Alpha1");
		TestGame.Input("release Q");
		Assert.Equal("brød", Local.STR["bread"]);
		Assert.Equal("\"Natur\"", TestGame.Look().Single(s => s.name == "NatureTabText").sprite);
		TestGame.ClickAt("ShopButton");
		// the word spelled is said in Danish
		TestGame.Click(citizen.itemClickable.transform.position, Camera.main);
		TestGame.SpellTheWord();
		Assert.Contains(AudioController.instance.GetComponents<AudioSource>(), a => a.clip.name == "brød");
		Assert.DoesNotContain("No sound named", TestGame.log.ToString());
		Assert.DoesNotContain("Exception", TestGame.log.ToString());
		TestGame.Input("hold Q");
		TestGame.Input("key Alpha2");
		TestGame.Input("release Q");
		TestGame.ClickAt("ShopButton");
		Assert.Equal("\"Nature\"", TestGame.Look().Single(s => s.name == "NatureTabText").sprite);
		TestGame.Input("hold Q");
		TestGame.Input("key Alpha1");
		TestGame.Input("release Q");
		// the next run starts in the language chosen
		TestGame.Reopen(Scenes.Game);
		TestGame.Wait(1);
		Assert.Equal("Danish", LocalizationController.currentLanguage);
		Assert.Equal("brød", Local.STR["bread"]);
		LocalizationController.get.ChangeLanguage("English");
	}

	[Fact]
	public void CitySign_TheAvatarChosenOnTheSignIsSaved() {
		TestTown.Start();
		game.citySignController.inGameSign.gameObject.SetActive(true);
		game.citySignController.inGameSign.Init();
		TestGame.Click(game.citySignController.inGameSign.transform.position, Camera.main);
		Assert.Equal(1, game.citySignController.GetAvatarID());
		Assert.Equal(1, game.stateController.gameState.avatarID);
		Assert.Equal(game.citySignController.avatars[1], game.citySignController.inGameSign.avatarRenderer.sprite);
	}

	[Fact]
	public void Online_ATownSavedToTheServerIsVisitedByAnotherPlayerAndTheVisitorGoesHome() {
		// the server keeps its towns in a file from run to run
		var shared = Program.server;
		var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "minimo-server-" + System.Guid.NewGuid() + ".json");
		Program.server = new GameServer.Server(file);
		try {
			TestTown.Start();
			TestGame.Wait(2);
			game.decorController.AddNewDecor(new Vector2(3, 3), DecorDatabase.DecorType.blueOakTree, true);
			TestGame.Input("key X");
			TestGame.Wait(2);
			// the next run, the same player saves to the server again; its own town is none to visit
			Program.server.Dispose();
			Program.server = new GameServer.Server(file);
			Program.Start();
			TestGame.ContinueSaved();
			TestGame.Wait(4);
			TestGame.Input("key W");
			TestGame.Wait(4);
			Assert.False(game.isOnlineSpectator);
			int saved = TestGame.log.GetStringBuilder().Length;
			TestGame.Input("key X");
			TestGame.Wait(2);
			Assert.DoesNotContain("Error", TestGame.log.ToString().Substring(saved));

			// a second player, with PlayerPrefs of its own, visits the first one's town with a sky item in the air
			PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "minimo-test-" + System.Guid.NewGuid() + ".json");
			TestTown.Start();
			TestGame.Wait(2);
			game.buildingController.AddNewBuilding(new Vector2(6, 2), StructureDatabase.StructureType.bakery, Structure.StructureState.StructureNormal);
			TestGame.Input("hold C");
			TestGame.Input("key Keypad5");
			TestGame.Input("release C");
			Assert.NotEmpty(game.itemController.skyItemsInScene);
			TestGame.Input("key W");
			TestGame.Wait(6);
			Assert.True(game.isOnlineSpectator);
			Assert.Contains(game.decorController.decorInScene, d => d.decorData.decorType == DecorDatabase.DecorType.blueOakTree);
			TestGame.ClickAt("Home");
			TestGame.Wait(6);
			Assert.False(game.isOnlineSpectator);
			Assert.False(SpectatorGUI.instance.gameObject.activeSelf);
			Assert.Contains(game.buildingController.buildingsInScene, b => b.structureData.structureType == StructureDatabase.StructureType.bakery);
		}
		finally {
			Program.server.Dispose();
			Program.server = shared;
			Program.Start();
		}
	}

	[Fact]
	public void CrossPromotion_TheListIsReadFromItsXmlAndScrolls() {
		TestGame.Open(Scenes.Game);
		TestGame.Wait(2);
		var list = Object.FindObjectOfType<CrossPromotionController>();
		var items = list.GetComponentsInChildren<CrossPromotionItem>();
		Assert.Equal(new[] { "Numbers", "Colours" }, items.Select(i => i.headline));
		TestGame.ClickAt("CrossPromotionItem(Clone)");
		Assert.Contains("Goto: store/numbers", TestGame.log.ToString());

		// a list that begins with an XML declaration is read, and one longer than a column scrolls with each drag on it
		var xml = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "minimo-test-" + System.Guid.NewGuid() + ".xml");
		System.IO.File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<apps>" + string.Concat(Enumerable.Range(0, 6).Select(i =>
			"<app id=\"app" + i + "\"><link platform=\"LinuxEditor\">store/app" + i + "</link><language la=\"English\"><headline>App " + i + "</headline><description>-</description><icon>app.png</icon></language></app>")) + "</apps>");
		TestGame.Open(Scenes.Game);
		list = Object.FindObjectOfType<CrossPromotionController>();
		list.xmlFileLocation = new System.Uri(xml).AbsoluteUri;
		TestGame.Wait(2);
		Assert.Equal(6, list.GetComponentsInChildren<CrossPromotionItem>().Length);
		float x = list.transform.position.x;
		var scroll = TestGame.At("Scroll");
		TestGame.Input("drag " + scroll.x + " 200 " + (scroll.x + 100) + " 200");
		Assert.True(list.transform.position.x < x);
		x = list.transform.position.x;
		TestGame.Input("drag " + scroll.x + " 200 " + (scroll.x + 100) + " 200");
		Assert.True(list.transform.position.x < x);
	}

	[Fact]
	public void Facebook_AnImageIsPostedAfterLoggingIn() {
		TestGame.Open(Scenes.Game);
		bool? posted = null;
		FacebookImagePoster.instance.PostImage(new Texture2D(4, 4), "My town", m => posted = m.success);
		TestGame.Wait(1);
		Assert.True(posted);
		Assert.Contains("Facebook: posted an image", TestGame.log.ToString());
	}

	[Fact]
	public void CitizenAnimationTester_PlaysEachAnimation() {
		TestGame.Open(Scenes.AnimationTester);
		TestGame.Wait(1);
		var tester = Object.FindObjectOfType<CitizenAnimationTester>();
		TestGame.Input("set CitizenAnimationTester playanimation happy");
		TestGame.Wait(0.1f);
		var animator = tester.GetComponent<CitizenAnimator>();
		Assert.True(animator.animator.GetCurrentAnimatorStateInfo(0).IsName("happy"));
		Assert.Equal(game.citizenDatabase.GetCitizen(CitizenDatabase.CitizenType.baker).headHappy, animator.headRenderer.sprite);
		// a value the field can't take is a warning, and the run goes on
		TestGame.Input("set CitizenAnimationTester playanimation dance");
		Assert.Contains("No value dance", TestGame.log.ToString());
		TestGame.Input("set CitizenAnimationTester playanimation sad");
		TestGame.Wait(0.1f);
		Assert.True(animator.animator.GetCurrentAnimatorStateInfo(0).IsName("sad"));
	}
}

public class TownLifeJobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void Citizens_ArriveWalkRoundWhatIsBuiltGetNeedsAndWalkOnWhereDropped() {
		TestTown.Start();
		// the bakery's citizen comes with its level, and P+1 brings another
		TestGame.Input("key L");
		TestGame.Input("key L");
		Tutorial.Place("BluePrint(Clone)");
		TestGame.Wait(20);
		TestGame.Input("hold P");
		TestGame.Input("key Alpha1");
		TestGame.Input("release P");
		Assert.Equal(2, game.citizenController.citizenObjectsInScene.Count);
		// a citizen who wants nothing is dropped on the bakery, and let go in the sky, and walks on
		var bakery = game.buildingController.buildingsInScene[0].transform.position;
		foreach (var to in new[] { bakery, bakery + new Vector3(0, 5, 0) }) {
			var free = game.citizenController.citizenObjectsInScene.First(c => c.wantsItemType == ItemDatabase.Noun.none);
			TestGame.Drag(free.transform.position, to);
			TestGame.Wait(8);
			var landed = free.transform.position;
			Assert.True(TheGrid.instance.GetTileAtWorldPosition(free.scenePosition).isPassable);
			TestGame.Wait(3);
			Assert.NotEqual(landed, free.transform.position);
		}
		// they walk from tile to tile, where nothing is built, and come to want things
		var citizen = game.citizenController.citizenObjectsInScene[0];
		var visited = new System.Collections.Generic.HashSet<GridTile>();
		for (int i = 0; i < 40; i++) {
			TestGame.Wait(0.5f);
			visited.Add(TheGrid.instance.GetTileAtWorldPosition(citizen.scenePosition));
		}
		Assert.True(visited.Count > 2);
		Assert.All(visited, t => Assert.True(t.isPassable));
		Assert.Contains(game.citizenController.citizenObjectsInScene, c => c.wantsItemType != ItemDatabase.Noun.none);
	}

	[Fact]
	public void EditMode_AStructureIsPickedUpMovedPlacedAndDeleted() {
		TestTown.Start();
		// a bakery on a low row, which the claws reach only in edit mode
		var bakery = game.buildingController.AddNewBuilding(TheGrid.instance.SnapToUnlockedGrid(new Vector3(5, 1, 0), 1), StructureDatabase.StructureType.bakery, Structure.StructureState.StructureNormal);
		var center = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(.5f, .5f));
		var bought = game.decorController.AddNewDecor(TheGrid.instance.SnapToGrid(center), DecorDatabase.DecorType.blueOakTree, true).purchaseTimeStamp;
		TestGame.Input("key E");
		TestGame.Wait(2);
		Assert.True(game.interaction.IsEditMode());
		TestGame.ClickAt("PickUpButton");
		Assert.DoesNotContain(game.decorController.decorInScene, d => d.decorData.decorType == DecorDatabase.DecorType.blueOakTree);
		var ghost = TestGame.At("DecorGhost(Clone)");
		TestGame.Input("drag " + ghost.x + " " + ghost.y + " " + (ghost.x + 128) + " " + ghost.y);
		TestGame.ClickAt("PlaceButton");
		TestGame.Wait(1);
		var moved = game.decorController.decorInScene.Single(d => d.decorData.decorType == DecorDatabase.DecorType.blueOakTree);
		Assert.True(moved.transform.position.x > center.x + 0.5f);
		// what is moved stands built where it is put, and keeps the time it was bought at
		Assert.Equal(Structure.StructureState.StructureNormal, moved.state);
		Assert.Equal(bought, moved.purchaseTimeStamp);

		// a bush where the tree stood is picked up and deleted
		game.decorController.AddNewDecor(TheGrid.instance.SnapToGrid(center), DecorDatabase.DecorType.greenBush1, true);
		TestGame.Wait(1);
		TestGame.ClickAt("PickUpButton");
		TestGame.ClickAt("DeleteButton");
		TestGame.Wait(1);
		Assert.DoesNotContain(game.decorController.decorInScene, d => d.decorData.decorType == DecorDatabase.DecorType.greenBush1);
		Assert.Null(game.buildingController.activeGhostStructure);

		// the view is moved until the claws are over the bakery, which is picked up and placed again
		var at = (Vector2)Camera.main.WorldToScreenPoint(bakery.transform.position);
		TestGame.Input("drag 600 400 " + (600 + 512 - at.x) + " " + (400 + 384 - at.y));
		TestGame.ClickAt("PickUpButton");
		Assert.Empty(game.buildingController.buildingsInScene);
		var blueprint = TestGame.At("BluePrint(Clone)");
		Assert.InRange(blueprint.x, 0, 1024);
		Assert.InRange(blueprint.y, 0, 768);
		TestGame.ClickAt("PlaceButton");
		Assert.DoesNotContain(TestGame.Look(), s => s.name == "HourGlass");
		Assert.Equal(bakery.purchaseTimeStamp, game.stateController.gameState.buildings.Single().purchaseTimeStamp);
		// and is picked up again at once
		TestGame.ClickAt("PickUpButton");
		Assert.Empty(game.buildingController.buildingsInScene);
		TestGame.ClickAt("PlaceButton");
		TestGame.Wait(1);
		Assert.Single(game.buildingController.buildingsInScene);
		TestGame.ClickAt("ExitButton");
		Assert.False(game.interaction.IsEditMode());
		Assert.DoesNotContain(TestGame.Look(), s => s.name == "Confirm");
	}
}

public class VerbJobTests {
	static GameController game { get { return GameController.instance; } }

	// works the tool over the object, from side to side
	static void UseTool(Transform target, int strokes) {
		var tool = Object.FindObjectsOfType<Verb_toolObject>().Single(t => t.isActive);
		for (int i = 0; i < strokes; i++) {
			var side = new Vector3(i % 2 == 0 ? 1 : -1, 0, 0);
			TestGame.Drag(tool.transform.position, target.position - side);
			TestGame.Drag(tool.transform.position, target.position + side);
		}
		TestGame.Wait(1);
	}

	[Fact]
	public void Decor_ItsVerbIsSpelledAndDoneWithItsTool() {
		TestTown.Start();
		var decor = game.decorController.AddNewDecor(new Vector2(5, 3), DecorDatabase.DecorType.greenPineTree, true);
		TestGame.Wait(1);
		TestGame.Click(decor.transform.position, Camera.main);
		Assert.Equal("saw", TestGame.Word());
		TestGame.SpellTheWord();
		Assert.True(decor.verbInteraction_decor.toolObject.isActive);
		float xp = game.progressionSystem.xp;
		UseTool(decor.transform, 3);
		TestGame.Wait(2);
		Assert.False(decor);
		Assert.True(game.progressionSystem.xp > xp);
	}

	[Fact]
	public void Monsters_ArriveWithXpAndGoHome() {
		TestTown.Start();
		for (int i = 0; i < 4; i++) TestGame.Input("key L");
		TestGame.Wait(3);
		var slime = game.monsterController.monstersObjectsInScene.Single(m => m.monsterType == MonsterDatabase.MonsterType.slime);
		Assert.True(MainCameraControls.instance.lockCamera);
		TestGame.Wait(30);
		Assert.NotEmpty(Object.FindObjectsOfType<Slime>());
		Assert.False(slime);
		Assert.False(MainCameraControls.instance.lockCamera);
		// the thief, tickle and fart monsters come out of their houses at the next levels
		foreach (var monster in new[] { "Thief", "Tickle", "Fart" }) {
			for (int level = game.progressionSystem.GetLevel(); game.progressionSystem.GetLevel() == level; ) TestGame.Input("key L");
			TestGame.Wait(3);
			var seen = TestGame.Look();
			var house = seen.Single(s => s.name == monster + "House");
			Assert.Contains(seen, s => s.sprite == monster.ToLower() + " monster" && Vector2.Distance(s.at, house.at) < 150);
			TestGame.Wait(10);
		}
	}

	[Fact]
	public void FartMonster_CloudsAreBlownAwayWithTheFan() {
		TestTown.Start();
		// b and o are out by the level the fart monster comes at
		TestGame.Unlock(CharType.char1, CharType.char14);
		var cloud = game.fartCloudcontroller.AddFart(new Vector2(5, 3));
		TestGame.Wait(1);
		TestGame.Click(cloud.transform.position, Camera.main);
		Assert.Equal("blow", TestGame.Word());
		TestGame.SpellTheWord();
		// a short stroke over the cloud leaves it; the fan has to be moved over it for a second
		var fan = Object.FindObjectsOfType<Verb_toolObject>().Single(t => t.isActive);
		TestGame.Drag(fan.transform.position, cloud.transform.position - new Vector3(1, 0, 0));
		TestGame.Wait(1);
		Assert.True(cloud);
		TestGame.Drag(fan.transform.position, cloud.transform.position + new Vector3(1, 0, 0), 1);
		TestGame.Wait(1);
		Assert.False(cloud);
	}
}

public class MonsterJobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void SlimeMonster_ComesOnTheScreenAndItsSlimeJoinsOnTheTilesAndTheVacuumCleansIt() {
		TestTown.Start();
		// the slime monster's introduction at level 2 is seen on the screen
		bool seen = false;
		while (game.progressionSystem.GetLevel() < 2) {
			TestGame.Input("key L");
			if (game.interaction.IsBuildMode()) Tutorial.Place("BluePrint(Clone)");
		}
		for (int i = 0; i < 40; i++) {
			var monster = TestGame.Look().FirstOrDefault(s => s.sprite == "slime monster");
			if (monster != null) Assert.InRange(monster.at.y, 0, 768);
			seen |= monster != null && monster.at.x > 0 && monster.at.x < 1024;
			TestGame.Wait(0.5f);
		}
		Assert.True(seen);
		for (int i = 0; i < 30 && MainCameraControls.instance.lockCamera; i++) TestGame.Wait(1);
		TestGame.Wait(3);
		// slime laid with S on two low tiles that share an edge, clear of the monster's slime, joins into two ends; a tile takes one slime
		var laid = Object.FindObjectsOfType<Slime>();
		System.Func<Vector3, bool> free = p => TheGrid.instance.GetTileAtWorldPosition(p).isFree == GridTile.BlockedType.IsFree && laid.All(l => Vector2.Distance(l.transform.position, p) > 1.5f);
		var spot = Enumerable.Range(1, 8).Select(x => new Vector3(x, 0.5f, 0)).First(p => free(p) && free(p + new Vector3(0.5f, 0.25f, 0)));
		foreach (var at in new[] { spot, spot + new Vector3(0.5f, 0.25f, 0), spot }) {
			TestGame.Click(at, Camera.main);
			TestGame.Input("key S");
		}
		var added = Object.FindObjectsOfType<Slime>().Except(laid).ToList();
		Assert.Equal(2, added.Count);
		var first = added[0];
		var second = added[1];
		Assert.Equal("slime end", first.spriteRenderer.sprite.name);
		Assert.Equal("slime end", second.spriteRenderer.sprite.name);
		// tapped again if a citizen walking by took the tap
		for (int i = 0; i < 5 && TestGame.Word() != "clean"; i++) {
			TestGame.Wait(1);
			TestGame.Click(first.transform.position, Camera.main);
		}
		Assert.Equal("clean", TestGame.Word());
		TestGame.SpellTheWord();
		// the vacuum is dragged from where it appears onto the slime, both on the screen
		var vacuum = TestGame.Look().First(s => s.name == "VerbTool(Clone)");
		var slime = (Vector2)Camera.main.WorldToScreenPoint(first.transform.position);
		Assert.All(new[] { vacuum.at, slime }, p => Assert.True(p.x > 0 && p.x < 1024 && p.y > 0 && p.y < 768));
		TestGame.Drag(vacuum, (Vector2)Camera.main.WorldToScreenPoint(first.transform.position + new Vector3(0.5f, 0.5f, 0)));
		TestGame.Wait(1);
		Assert.False(first);
		Assert.Equal("slime single", second.spriteRenderer.sprite.name);

		// a tree bought and placed next to the slime left does not keep it from coming back in the continued town
		TestGame.ClickAt("ExitButton(Clone)");
		TestGame.Wait(3);
		TestGame.Input("key M");
		TestGame.ClickAt("ShopButton");
		TestGame.ClickAt("NatureTab");
		TestGame.Input("click 512 384");
		var ghost = TestGame.Look().First(s => s.name == "DecorGhost(Clone)");
		var nextTo = second.transform.position + new Vector3(1, 0, 0);
		TestGame.Drag(ghost, Camera.main.WorldToScreenPoint(nextTo));
		TestGame.ClickAt("Confirm");
		TestGame.Wait(1);
		Assert.Contains(game.decorController.decorInScene, d => Vector2.Distance(d.transform.position, nextTo) < 0.1f);
		Vector2 left = second.transform.position;
		TestGame.Input("key X");
		TestGame.ContinueSaved();
		TestGame.Wait(6);
		Assert.NotNull(game.slimeController.GetSlimeFromWorldCords(left));
		Assert.DoesNotContain("Could add slime", TestGame.log.ToString());
	}

	[Fact]
	public void ThiefMonster_StealsALetterOnARopeAndTheScissorsCutIt() {
		TestTown.Start();
		TestGame.Wait(10);
		TestGame.Input("hold M");
		UnityEngine.Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(5, 2, 0));
		TestGame.Input("key Alpha2");
		TestGame.Input("release M");
		var thief = Object.FindObjectOfType<ThiefMonster>();
		for (int i = 0; i < 120 && thief.ropeGrapper.GetAttachTo() == null; i++) TestGame.Wait(1);
		var letter = thief.ropeGrapper.GetAttachTo();
		Assert.NotNull(letter);
		Assert.False(letter.GetComponent<FloatingInSky>().enabled);

		// the thief takes it home, where it hangs on the house's rope
		var house = game.monsterController.thiefHouse;
		for (int i = 0; i < 120 && thief; i++) TestGame.Wait(1);
		Assert.Equal(letter, house.ropeGrapper.GetAttachTo());
		TestGame.Unlock(CharType.char2, CharType.char20, CharType.char19);
		MainCameraControls.instance.transform.position = new Vector3(house.transform.position.x, 3, -10);
		var rope = house.ropeGrapper.rope;
		TestGame.Click(rope.transform.position + new Vector3(0, 0.3f, 0), Camera.main);
		Assert.Equal("cut", TestGame.Word());
		TestGame.SpellTheWord();
		for (int i = 0; i < 3; i++) {
			var scissors = Object.FindObjectsOfType<Verb_toolObject>().Single(t => t.isActive);
			TestGame.Drag(scissors.transform.position, rope.transform.position);
		}
		TestGame.Wait(1);
		Assert.Null(house.ropeGrapper.GetAttachTo());
		Assert.True(letter.GetComponent<FloatingInSky>().enabled);
	}

	[Fact]
	public void TickleMonster_TicklesACitizen() {
		TestTown.Start();
		var tickled = game.citizenController.AddNewCitizen(new Vector2(5, 2), CitizenDatabase.CitizenType.baker);
		TestGame.Input("hold M");
		UnityEngine.Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(4, 2, 0));
		TestGame.Input("key Alpha4");
		TestGame.Input("release M");
		for (int i = 0; i < 200 && tickled.citizenAnimator.playanimation != CitizenAnimator.playAnimation.tickled; i++) TestGame.Wait(1);
		Assert.Equal(CitizenAnimator.playAnimation.tickled, tickled.citizenAnimator.playanimation);
	}

	[Fact]
	public void Cages_EachCageOfASavedTownFreesItsOneCitizenWithItsTool() {
		// cages come only from a saved town: this one, at the fart monster's level, is saved (X) with a citizen in
		// each kind of cage (in the first area a cage is a saw cage, beyond it a hammer cage) and continued
		TestTown.Start();
		TestGame.LevelUpTo(game.monsterController.levelToIntroduceFart);
		game.cageController.AddCage(new Vector2(6, 3), game.citizenDatabase.GetCitizen(CitizenDatabase.CitizenType.farmer), true);
		game.fartCageController.AddNewFartCage(new Vector2(8, 3), CitizenDatabase.CitizenType.boy);
		game.cageController.AddCage(new Vector2(13, 3), game.citizenDatabase.GetCitizen(CitizenDatabase.CitizenType.baker), true);
		TestGame.Input("key X");
		TestGame.ContinueSaved();
		TestGame.Wait(12);
		int before = game.citizenController.citizenObjectsInScene.Count;
		foreach (var cage in new[] { new[] { "SlimeCage_0", "saw" }, new[] { "FartCage_0", "pop" }, new[] { "Cage_1", "break" } }) {
			TestGame.ClickAt(cage[0]);
			TestGame.Wait(2);
			Assert.Equal(cage[1], TestGame.Word());
			Tutorial.Spell();
			TestGame.Wait(5);
			// the tool is worked over the cage from side to side
			for (int i = 0; i < 8 && TestGame.Look().Any(s => s.name == "VerbTool(Clone)"); i++) {
				TestGame.Drag(TestGame.Look().First(s => s.name == "VerbTool(Clone)"), TestGame.At(cage[0]) + new Vector2(i % 2 == 0 ? -60 : 60, 0));
			}
			TestGame.Wait(3);
			Assert.DoesNotContain(TestGame.Look(), s => s.name == cage[0]);
		}
		Assert.Equal(new[] { CitizenDatabase.CitizenType.farmer, CitizenDatabase.CitizenType.boy, CitizenDatabase.CitizenType.baker },
			game.citizenController.citizenObjectsInScene.Skip(before).Select(c => c.citizenType));
	}
}
