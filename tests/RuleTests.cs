// The rules, branches and error paths that the jobs rest on, grouped by the part they belong to.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests begin from a town set up by TestTown.Start or PlayJobTests.TownWithHungryCitizen,
/// then reach the game's parts through the shared controller instances.
/// </summary>
public class RuleTests {
	/// <summary>
	/// Shorthand for the GameController singleton, which the tests read only after a town or scene
	/// has been set up.
	/// </summary>
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void Progression_LevelsFollowTheXpPerLevelOfTheirArea() {
		TestTown.Start();
		var progression = game.progressionSystem;
		// For each level 0 to 7, the XP threshold of that level must map back to the same level,
		// and one point less must map to the level before it.
		for (int level = 0; level < 8; level++) {
			int xp = progression.XpRequiredToReachLevel(level);
			Assert.Equal(level, progression.GetLevel(xp));
			// The xp > 0 guard skips a level whose threshold is zero, where one point less would
			// fall below any level.
			if (xp > 0) Assert.Equal(level - 1, progression.GetLevel(xp - 1));
		}
	}

	[Fact]
	public void Words_SpellingAdaptsToHowOftenAWordIsSpelledRightOrWrong() {
		var word = new WordContainer(ItemDatabase.Noun.bread, 0, 0);
		// A new word starts in state1.
		Assert.Equal(WordController.wordAdaptationState.state1, word.wordState);
		word.timesSpelledCorrectly = 3;
		// Three correct spellings raise it to state2, and two wrong ones bring it back to state1.
		Assert.Equal(WordController.wordAdaptationState.state2, word.wordState);
		word.timesSpelledIncorrectly = 2;
		Assert.Equal(WordController.wordAdaptationState.state1, word.wordState);
		word.timesSpelledIncorrectly = 10;
		// Ten wrong spellings still leave it at state1, so the state does not drop below it.
		Assert.Equal(WordController.wordAdaptationState.state1, word.wordState);
		word.timesSpelledCorrectly = 300;
		// Three hundred correct spellings must reach the highest enum value, taken with Max so the
		// check holds however many states the enum has.
		Assert.Equal(System.Enum.GetValues(typeof(WordController.wordAdaptationState)).Cast<WordController.wordAdaptationState>().Max(), word.wordState);
	}

	[Fact]
	public void Letters_DanishLettersComeAfterTheAlphabetAndTheSkyHasACap() {
		// b, r and d become char1, char17 and char3, a zero-based index into the alphabet. The
		// uppercase Ø is expected as char27, after the 26 plain letters.
		Assert.Equal(new[] { CharType.char1, CharType.char17, CharType.char27, CharType.char3 }, HelperFunctions.ConvertStringToCharTypes("brØd"));
		// æ is 26 and å is 28, so the order after z is æ, ø, å.
		Assert.Equal(new[] { 26, 28 }, HelperFunctions.ConvertStringToNumbers("æå"));
		TestTown.Start();
		var letters = game.lettersController;
		letters.currentAllowedLettersInScene = 100;
		// The allowed count is raised to 100 so that only the sky cap stops the loop. The loop
		// adds letters until AddSkyLetter returns null, and the 50 bound keeps it from running
		// forever.
		int added = 0;
		while (letters.AddSkyLetter(Vector3.zero, Vector3.zero, CharType.char0, Globals.AreaLevel.area0) != null && added < 50) added++;
		Assert.Equal(letters.maximumLettersInTheSky, letters.skyLettersInScene.Count(l => l.partOfAreaLevel == Globals.AreaLevel.area0));
		// A letter for area1 is still accepted once area0 is full, so the cap is counted per area.
		Assert.True(letters.AddSkyLetter(Vector3.zero, Vector3.zero, CharType.char0, Globals.AreaLevel.area1) != null);
	}

	[Fact]
	public void Strings_TablesSkipCommentsKeepTheFirstOfADuplicateAndUnescape() {
		TestTown.Start();
		// The table has a trailing comment after a value and a whole-line comment. It also has an
		// escaped \n inside b, a second a key and a line without a colon.
		var table = new TextAsset(System.Text.Encoding.UTF8.GetBytes("a: one // comment\n// whole line\nb:two\\nlines\na: again\nnocolon\n")) { name = "test" };
		Local.LoadStrings(table, "English");
		Assert.Equal("one", Local.STR["a"]);
		Assert.Equal("two\nlines", Local.STR["b"]);
		// An unknown key yields the _MISSING (c)_ marker instead of throwing.
		Assert.Equal("_MISSING (c)_", Local.STR["c"]);
		// The second a is reported in the log, and the first value, one, is kept.
		Assert.Contains("Duplicate key a", TestGame.log.ToString());
		// This reloads the English strings so that later tests do not see the test table.
		LocalizationController.get.ChangeLanguage("English");
	}

	[Fact]
	public void Saves_OldSaveFormatsAreRead() {
		TestTown.Start();
		GameState loaded = null;
		// The outer object carries the state as a JSON-encoded string. The assertion below expects
		// the stored decor type redCottonTree to load as greenSphereTree.
		string legacy = "{\"id\": 7, \"state\": \"{\\\"totalGold\\\": 12, \\\"decors\\\": [{\\\"decorType\\\": \\\"redCottonTree\\\"}]}\"}";
		game.stateController.LoadGameState(s => loaded = s, legacy);
		Assert.Equal(12, loaded.totalGold);
		Assert.Equal(DecorDatabase.DecorType.greenSphereTree, loaded.decors.Single().decorType);
	}

	[Fact]
	public void Server_AFailedCallReportsTheStatusCode() {
		TestTown.Start();
		int code = 0;
		ServerCommunication.instance.GetSaveGame(9, "nobody", s => { }, (c, e) => code = c);
		// The error callback runs only once the request has finished, so the test waits before it
		// reads the status code.
		TestGame.Wait(0.5f);
		Assert.Equal(404, code);
	}

	[Fact]
	public void Touches_APartOfTheScreenThatIsNotAllowedCannotBeTouched() {
		TestTown.Start();
		var sign = game.citySignController.inGameSign;
		sign.gameObject.SetActive(true);
		sign.Init();
		// Every screen area is disallowed and then only LowerGUI is allowed again. A tap on the
		// sign must then leave the avatar ID at 0.
		Interactable.SetAllowedNone();
		Interactable.AddAllowed(Interactable.Position.LowerGUI);
		TestGame.Click(sign.transform.position, Camera.main);
		Assert.Equal(0, game.citySignController.GetAvatarID());
	}

	[Fact]
	public void Paths_GoAroundWhatIsBuiltAndADroppedCitizenLandsWhereItCanWalk() {
		TestTown.Start();
		var grid = TheGrid.instance;
		var start = grid.GetTileAtWorldPosition(new Vector2(2, 1));
		var end = grid.GetTileAtWorldPosition(new Vector2(3.5f, 1.25f));
		// On open ground, the returned path between these two tiles holds three tiles.
		Assert.Equal(3, PathFindingController.instance.GeneratePath(start, end).Count);
		var tree = game.decorController.AddNewDecor(new Vector2(6, 2), DecorDatabase.DecorType.greenPineTree, false);
		var treeTile = grid.GetTileAtWorldPosition(new Vector2(6, 2));
		// Once the tree is added, its tile is no longer passable.
		Assert.False(treeTile.isPassable);
		// These start and end tiles lie on either side of the tree, so the path has to route
		// around it.
		var path = PathFindingController.instance.GeneratePath(grid.GetTileAtWorldPosition(new Vector2(5.5f, 2.25f)), grid.GetTileAtWorldPosition(new Vector2(6.5f, 1.75f)));
		Assert.DoesNotContain(treeTile, path);
		Assert.All(path, t => Assert.True(t.isPassable));
		// the nearest tile to the tree where a citizen can land is beside it, and a road is no place to land
		var landing = grid.GetNearestGridTile(new Vector2(6, 2));
		Assert.True(landing.isPassable && landing.isFree != GridTile.BlockedType.Blocked);
		Assert.NotEqual(GridTile.BlockedType.Blocked, grid.GetNearestGridTile(new Vector2(3, 1.5f)).isFree);
	}

	[Fact]
	public void Grid_AStructureBlocksItsTilesAndItsNeighboursUntilItIsRemoved() {
		TestTown.Start();
		var building = game.buildingController.AddNewBuilding(new Vector2(5, 2.5f), StructureDatabase.StructureType.bakery);
		var tiles = building.lockToGrid.TilesAt(building.transform.position);
		// A bakery covers four tiles, and each of them is Blocked.
		Assert.Equal(4, tiles.Count);
		Assert.All(tiles, t => Assert.Equal(GridTile.BlockedType.Blocked, t.isFree));
		// At least one tile around it is marked LockedByNeighbor, and placing a structure on its
		// own tile is refused.
		Assert.Contains(tiles[0].surrounding, t => t.isFree == GridTile.BlockedType.LockedByNeighbor);
		Assert.False(grid.CanPlaceStructureOnTileWorldCords(tiles[0].transform.position));
		game.buildingController.RemoveBuildingAccesser(building);
		// The wait gives the removal time to run before the tiles are checked for IsFree again.
		TestGame.Wait(0.5f);
		Assert.All(tiles, t => Assert.Equal(GridTile.BlockedType.IsFree, t.isFree));
	}

	/// <summary>
	/// This static shorthand serves the grid test. The paths test shadows it with a local variable
	/// of the same name.
	/// </summary>
	static TheGrid grid { get { return TheGrid.instance; } }

	[Fact]
	public void Words_NoWordOpensWhileABlueprintWaitsAndTheSameTapsOpenOneAfterIt() {
		var citizen = PlayJobTests.TownWithHungryCitizen();
		var tree = game.decorController.AddNewDecor(new Vector2(7, 3), DecorDatabase.DecorType.greenPineTree, true);
		while (game.progressionSystem.GetLevel() == 0) TestGame.Input("key L");
		TestGame.Wait(8);
		Assert.True(game.interaction.IsBuildMode());
		foreach (var tapped in new Component[] { citizen.itemClickable, tree }) {
			TestGame.Click(tapped.transform.position, Camera.main);
			TestGame.Wait(1);
			// While in build mode, tapping the citizen or the tree opens no word.
			Assert.Equal("", TestGame.Word());
		}
		Assert.Empty(Object.FindObjectsOfType<Spellword>());
		Tutorial.Place("BluePrint(Clone)");
		// Once the blueprint is placed and time has passed, the same taps open bread for the
		// citizen and saw for the tree.
		TestGame.Wait(20);
		citizen.wantsItemType = ItemDatabase.Noun.bread;
		TestGame.Click(citizen.itemClickable.transform.position, Camera.main);
		Assert.Equal("bread", TestGame.Word());
		TestGame.Click(tree.transform.position, Camera.main);
		Assert.Equal("saw", TestGame.Word());
		Assert.DoesNotContain("Exception", TestGame.log.ToString());
	}

	[Fact]
	public void Monsters_TheSlimeMonstersIntroductionEndsWhenItHasGoneHomeOnTheScreen() {
		var citizen = PlayJobTests.TownWithHungryCitizen();
		while (game.progressionSystem.GetLevel() < game.monsterController.levelToIntroduceSlime) {
			TestGame.Input("key L");
			// A level-up can enter build mode, so the blueprint is placed each time to let the
			// levelling go on.
			if (game.interaction.IsBuildMode()) Tutorial.Place("BluePrint(Clone)");
		}
		// it is sent home, as a draw of its ability may do, while it walks back off the screen
		SlimeMonster monster = null;
		// This polls every 0.1 s, up to 400 times, until a slime exists and its target is its
		// start point, which means it is walking back.
		for (int i = 0; i < 400 && (monster == null || monster.targetPos != game.monsterController.slimeMonsterStartPoint); i++) {
			monster = Object.FindObjectOfType<SlimeMonster>();
			TestGame.Wait(0.1f);
		}
		monster.GoHome();
		// The slime is waited on for up to 60 seconds until it is destroyed, using Unity's
		// implicit bool check on the object.
		for (int i = 0; i < 60 && monster; i++) TestGame.Wait(1);
		TestGame.Wait(2);
		Assert.False(monster);
		// After the slime is gone, the camera is unlocked, the shop button shows and tapping the
		// citizen opens a spellword.
		Assert.False(MainCameraControls.instance.lockCamera);
		Assert.Contains(TestGame.Look(), s => s.name == "ShopButton");
		citizen.wantsItemType = ItemDatabase.Noun.bread;
		TestGame.Click(citizen.itemClickable.transform.position, Camera.main);
		Assert.NotNull(game.lettersController.spellword);
	}

	[Fact]
	public void Intro_WithTheExpirySwitchOnTheGameStaysInTheIntroThirtyDaysAfterTheBuildDate() {
		// One build date lies 31 days back and one is today.
		foreach (var built in new[] { System.DateTime.Now.AddDays(-31), System.DateTime.Now }) {
			TestGame.Open(Scenes.Intro);
			var intro = Object.FindObjectOfType<IntroScreen>();
			intro.activateTimeBasedKillswitch = true;
			intro.thisYear = built.Year;
			intro.thisMonth = built.Month;
			intro.thisDay = built.Day;
			TestGame.Wait(6);
			// A build older than 30 days keeps the intro scene open. A build from today goes on to
			// the game scene.
			Assert.Equal(built < System.DateTime.Now.AddDays(-30) ? Scenes.Intro : Scenes.Game, PlayerLoop.loadedScene);
		}
	}
}
