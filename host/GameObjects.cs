// The grid, the prefabs of the controllers, and the GUI of the game scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Sets up the 40 by 20 tile grid of 1 by 0.5 unit tiles and its regions, then each area's oven
	/// spawner, lock icon and bridge countdown, the editor's road spawners and the monsters'
	/// houses; BuildGame calls it after FillDatabases and before BuildControllers.
	/// </summary>
	static void BuildGrid(GameController game) {
		var gridObject = Obj("TheGrid", null);
		var grid = gridObject.AddComponent<TheGrid>();
		grid.gridTileWidth = 1f;
		grid.gridTileHeight = 0.5f;
		grid.gridWidth = 40;
		grid.gridHeight = 20;
		// One region per AreaLevel value, compared by the enum's order: area0 to area2 are 10
		// tiles wide and any later area 5, and only area0 starts unlocked.
		grid.regions = Values<Globals.AreaLevel>().Select(a => new Region { areaLevel = a, width = a <= Globals.AreaLevel.area2 ? 10 : 5, unlocked = a == Globals.AreaLevel.area0 }).ToList();
		var tile = Pre("GridTile", typeof(GridTile));
		// The tile prefab keeps a SpriteRenderer but has it disabled, so Look never reports a
		// tile.
		Sprite(tile, "grid tile").enabled = false;
		grid.gridTilePrefab = tile;
		gridObject.AddComponent<FreeSpaceCalculator>();
		// Registered under "InScene/TheGrid", the path the grid object is loaded by.
		Resources.Register("InScene/TheGrid", gridObject);

		// each area's oven, its lock icon and bridge countdown
		var specials = Obj("SpecialObjects", null);
		// Listed in editorSpecialCaseObjects, so the edit controller finds these objects through
		// this parent.
		game.editorController.editorSpecialCaseObjects.Add(specials);
		foreach (var area in Values<Globals.AreaLevel>()) {
			var spawner = Obj("OvenSpawner " + area, specials.transform, typeof(OvenSpawner)).GetComponent<OvenSpawner>();
			spawner.areaLevel = area;
			// its letters come out up to 2 units either side of it, right of the cross promotion's column
			spawner.transform.position = new Vector3(3 + 10 * (int)area, 4, 4);
			// area0 is the one region unlocked from the start, so it gets only the oven spawner
			// and no lock or countdown.
			if (area == Globals.AreaLevel.area0) continue;
			var icon = Obj("AreaLockIcon " + area, null, typeof(AreaLockIcon));
			Sprite(icon, "lock");
			icon.GetComponent<AreaLockIcon>().areaLevel = area;
			// Areas lie 10 units apart along x, the width of the first regions: area1's icon goes
			// to x 12 and its countdown to x 10, area2's to 22 and 20.
			icon.transform.position = new Vector3(10 * (int)area + 2, 3, 3);
			var countdown = Obj("BridgeCountdown " + area, null, typeof(BridgeCountdown)).GetComponent<BridgeCountdown>();
			countdown.areaLevel = area;
			countdown.transform.position = new Vector3(10 * (int)area, 3, 3);
			// The bar is a child of the countdown and its Fill a child of the bar, so they move
			// with the countdown's position.
			var bar = Obj("FillBar", countdown.transform, typeof(FillBar)).GetComponent<FillBar>();
			bar.fill = Obj("Fill", bar.transform).transform;
			Sprite(bar.fill.gameObject, "fill");
			countdown.fillbar = bar;
		}
		// a new town's first road, kept inactive until a new town is set up
		var editorObjects = Obj("EditorObjects", null);
		game.editorController.editorParrentObjects.Add(editorObjects);
		// Six spawners step by 0.5 and 0.25, half a tile's width and height, from (2, 1) up to
		// (4.5, 2.25) for i = 5.
		for (int i = 0; i < 6; i++) {
			var road = Obj("RoadSpawner", editorObjects.transform, typeof(RoadSpawner));
			road.transform.position = new Vector3(2 + 0.5f * i, 1 + 0.25f * i, 0);
		}
		// Deactivating the parent after its children are made leaves all six spawners inactive
		// with it.
		editorObjects.SetActive(false);

		// the monsters' houses, in the first area where their arrival is seen
		var monsters = game.monsterController;
		// The four houses sit 1.5 units apart on area0's row at y 4, z 4, from x 4.5 to 9, to the
		// right of the oven spawner at x 3.
		monsters.slimeHouse = House<SlimeHouse>("SlimeHouse", new Vector3(4.5f, 4, 4));
		monsters.tickleHouse = House<TickleHouse>("TickleHouse", new Vector3(6, 4, 4));
		monsters.thiefHouse = House<ThiefHouse>("ThiefHouse", new Vector3(7.5f, 4, 4));
		monsters.fartHouse = House<FartHouse>("FartHouse", new Vector3(9, 4, 4));
		monsters.slimeMonsterStartPoint = new Vector2(-3, 1);
		monsters.slimeMonsterAttackPoint = new Vector2(4, 1);
		// One new monster per level from level 2 to 5, in the order slime, thief, tickle, fart.
		monsters.levelToIntroduceSlime = 2;
		monsters.levelToIntroduceTheif = 3;
		monsters.levelToIntroduceTickle = 4;
		monsters.levelToIntroduceFart = 5;
	}

	/// <summary>
	/// Makes a house with its T component and an Animator, named and drawn by name, starting on the
	/// "closed" controller, and returns the T component for the monster controller's field.
	/// </summary>
	static T House<T>(string name, Vector3 position) where T : MonsterHouse {
		var house = Obj(name, null, typeof(T), typeof(Animator));
		Sprite(house, name);
		house.transform.position = position;
		house.GetComponent<Animator>().runtimeAnimatorController = Controller("closed");
		return house.GetComponent<T>();
	}

	/// <summary>
	/// Gives every ObjectController on the GameController object its own parent under SceneObjects,
	/// named after the controller's type plus "Objects", then sets each state controller's type and
	/// builds the prefabs the controllers instantiate.
	/// </summary>
	static void BuildControllers(GameController game) {
		var objects = Obj("SceneObjects", null).transform;
		foreach (var controller in game.GetComponents<ObjectController>()) {
			controller.parentObject = Obj(controller.GetType().Name + "Objects", objects);
		}
		// Twelve controllers, each tagged with its own StateControllerType value.
		game.buildingController.controllerType = StateController.StateControllerType.building;
		game.decorController.controllerType = StateController.StateControllerType.decor;
		game.cageController.controllerType = StateController.StateControllerType.cage;
		game.fartCageController.controllerType = StateController.StateControllerType.fartCage;
		game.citizenController.controllerType = StateController.StateControllerType.citizen;
		game.monsterController.controllerType = StateController.StateControllerType.monster;
		game.roadController.controllerType = StateController.StateControllerType.road;
		game.slimeController.controllerType = StateController.StateControllerType.slime;
		game.fartCloudcontroller.controllerType = StateController.StateControllerType.fartCloud;
		game.lettersController.controllerType = StateController.StateControllerType.letter;
		game.itemController.controllerType = StateController.StateControllerType.item;
		game.ovenController.controllerType = StateController.StateControllerType.oven;

		// structures
		var building = Pre("Building", typeof(Building), typeof(LockToGrid), typeof(HighlightableObject));
		Sprite(building, "building");
		building.AddComponent<BoxCollider2D>();
		// Each building carries a hidden hour glass child, made by HourGlass.
		building.GetComponent<Building>().hourGlass = HourGlass(building);
		game.buildingController.structurePrefab = building;
		game.buildingController.bluePrintPrefab = Ghost("BluePrint");

		var road = Pre("Road", typeof(Road));
		Sprite(road, "road");
		game.roadController.structurePrefab = road;
		game.roadController.roadGhostPrefab = Ghost("RoadGhost");

		var slime = Pre("Slime", typeof(Slime), typeof(VerbInteraction_Slime));
		Sprite(slime, "slime");
		// Five shape sprites kept in this order: index 0 single, 1 end, 2 joined, 3 three, 4 four.
		slime.GetComponent<Slime>().shapeSprites = new[] { "single", "end", "joined", "three", "four" }.Select(s => Blank("slime " + s)).ToList();
		slime.AddComponent<BoxCollider2D>();
		game.slimeController.structurePrefab = slime;

		var decor = Pre("Decor", typeof(Decor), typeof(LockToGrid), typeof(HighlightableObject), typeof(VerbInteraction_Decor), typeof(ShakeObject));
		Sprite(decor, "decor");
		decor.AddComponent<BoxCollider2D>();
		decor.GetComponent<Decor>().hourGlass = HourGlass(decor);
		game.decorController.decorPrefab = decor;
		game.decorController.decorGhostPrefab = Ghost("DecorGhost");
		game.decorController.giftWraps = new List<Sprite> { Blank("gift") };
		// Both particle prefabs are registered under "Particles/" paths rather than held by a
		// controller field.
		var smoke = Pre("NinjaSmokeParticle", typeof(NinjaSmokeParticle), typeof(ParticleSystem));
		Resources.Register("Particles/NinjaSmokeParticle", smoke);
		Resources.Register("Particles/WoodChipParticle", Pre("WoodChipParticle", typeof(WoodChipParticle), typeof(ParticleSystem)));

		var oven = Pre("Oven", typeof(Oven));
		Sprite(oven, "oven");
		oven.AddComponent<BoxCollider2D>();
		game.ovenController.structurePrefab = oven;

		// cages and clouds
		game.cageController.cagePrefab = Cage<Cage, VerbInteraction_Cage>("Cage", VerbumDatabase.Verb.Break);
		game.cageController.slimeCagePrefab = Cage<Cage, VerbInteraction_Cage>("SlimeCage", VerbumDatabase.Verb.Saw);
		game.fartCageController.fartCagePrefab = Cage<FartCage, VerbInteraction_FartCage>("FartCage", VerbumDatabase.Verb.Pop);
		var cloud = Pre("FartCloud", typeof(FartCloud), typeof(VerbInteraction_FartCloud), typeof(ParticleSystem));
		Sprite(cloud, "fart cloud");
		cloud.AddComponent<BoxCollider2D>();
		// The cloud has a ParticleSystem of its own and a second one on its Particles child.
		Obj("Particles", cloud.transform, typeof(ParticleSystem));
		game.fartCloudcontroller.fartCloudPrefab = cloud;

		// creatures
		var citizen = Pre("Citizen", typeof(Citizen), typeof(Dragable));
		// The collider's size is in local space, so the 0.5 scale set below makes it 0.3 by 0.6
		// units in the world.
		citizen.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
		CitizenBody(Obj("Body", citizen.transform));
		// The item bubble sits above and right of the citizen in world position mode, and its
		// renderer and a HighlightableObject go to the citizen's fields.
		var bubble = Button("item", citizen.transform, new Vector3(0.5f, 1.2f, 0), Interactable.Position.World);
		var citizenScript = citizen.GetComponent<Citizen>();
		citizenScript.itemClickable = bubble;
		citizenScript.itemSpriteRenderer = bubble.GetComponent<SpriteRenderer>();
		citizenScript.itemHighlight = bubble.gameObject.AddComponent<HighlightableObject>();
		// Happy citizens walk at 1.5 times the normal speed and sad ones at half of it;
		// timeTillSad is 20.
		citizenScript.normalSpeed = 1f;
		citizenScript.happySpeed = 1.5f;
		citizenScript.sadSpeed = 0.5f;
		citizenScript.timeTillSad = 20f;
		citizen.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		game.citizenController.creaturePrefab = citizen;
		game.citizenController.collisionDistanceToCreature = 1f;

		// The monster prefab gets only an Animator and no monster script here, with a child for
		// the item it wants and pleased particles.
		var monster = Pre("Monster", typeof(Animator));
		Sprite(monster, "monster");
		Sprite(Obj("item", monster.transform), "wanted item");
		Obj("PleasedParticles", monster.transform, typeof(ParticleSystem));
		game.monsterController.creaturePrefab = monster;
		game.monsterController.collisionDistanceToCreature = 1f;
		game.monsterController.tickleMonsterShadowPrefab = Pre("TickleShadow", typeof(SpriteRenderer));

		// letters, words and items
		var skyLetter = Pre("SkyLetter", typeof(SkyLetter));
		Sprite(skyLetter, "letter");
		skyLetter.AddComponent<BoxCollider2D>();
		skyLetter.GetComponent<SkyLetter>().moveTime = 1f;
		game.lettersController.skyLetterPrefab = skyLetter;
		// Between 3 and 8 letters in the sky.
		game.lettersController.minimumLettersInTheSky = 3;
		game.lettersController.maximumLettersInTheSky = 8;
		// The question letter prefab goes to the Spellword prefab, not to the letters controller.
		var questionLetter = Pre("QuestionLetter", typeof(QuestionLetter));
		Sprite(questionLetter, "question letter");
		questionLetter.GetComponent<QuestionLetter>().questionMarkSprite = Blank("question mark");
		var spellword = Pre("Spellword", typeof(Spellword));
		var spell = spellword.GetComponent<Spellword>();
		spell.questionLetterPrefab = questionLetter;
		spell.wordSpacing = 0.8f;
		spell.heightOffsetToStructure = 1.5f;
		spell.moveTime = 1f;
		game.lettersController.spellWordPrefab = spellword;

		var skyItem = Pre("SkyItem", typeof(SkyItem));
		Sprite(skyItem, "sky item");
		skyItem.AddComponent<BoxCollider2D>();
		game.itemController.skyItemPrefab = skyItem;
		game.itemController.itemPrefab = Pre("Item", typeof(BuildingItem), typeof(SpriteRenderer));
		// Three sky items make a combine.
		game.itemController.numberOfSkyItemsForCombine = 3;

		var xp = Pre("XpParticles", typeof(XpParticles), typeof(ParticleSystem));
		xp.GetComponent<XpParticles>().moveTime = 1f;
		game.progressionSystem.xpParticlePrefab = xp;
		game.progressionSystem.levelUpPrefab = Pre("LevelUp", typeof(SpriteRenderer));
		// The mayor is built with Obj, as the scene's other objects are, not with Pre, and its
		// character child is what is drawn.
		var mayor = Obj("Mayor", null, typeof(Progress_Mayor)).GetComponent<Progress_Mayor>();
		mayor.mayor = Obj("MayorCharacter", mayor.transform);
		Sprite(mayor.mayor, "mayor");
		game.progressionSystem.progressMayor = mayor;

		// day and night
		var day = game.dayNightControl;
		day.theSun = Obj("Sun", null);
		Sprite(day.theSun, "sun");
		day.theMoon = Obj("Moon", null);
		Sprite(day.theMoon, "moon");
		day.sunRays = Sprite(Obj("SunRays", null), "sun rays");
		day.nightSky = Sprite(Obj("NightSky", null), "night sky");
		// The moon's arguments are the sun's with the second, fourth and sixth values swapped
		// between 1 and 0, so the two heights mirror each other.
		day.sunHeight = Curve(0, 1, 0.5f, 0, 1, 1);
		day.moonHeight = Curve(0, 0, 0.5f, 1, 1, 0);
		day.timeSpeed = 0.01f;

		// The cast is a plain one, so a missing asset leaves saveFile null instead of throwing
		// here.
		game.startScreenController.saveFile = (TextAsset)Resources.Load("StartScreen/StartScreenSave", typeof(TextAsset));
	}

	/// <summary>
	/// Makes a hidden hour glass one unit above its parent and returns its component; the caller
	/// shows it when needed.
	/// </summary>
	static HourGlass HourGlass(GameObject parent) {
		var glass = Obj("HourGlass", parent.transform, typeof(HourGlass));
		Sprite(glass, "hour glass");
		glass.transform.localPosition = new Vector3(0, 1, 0);
		glass.SetActive(false);
		return glass.GetComponent<HourGlass>();
	}

	/// <summary>
	/// Each ghost prefab (blueprint, road ghost, decor ghost) shares the "ghost" sprite and differs
	/// only by name.
	/// </summary>
	static GameObject Ghost(string name) {
		var ghost = Pre(name, typeof(GhostStructure), typeof(GhostStructureSpawner));
		Sprite(ghost, "ghost");
		// on the upper GUI, which the tutorial leaves open while a bought tree is placed
		ghost.GetComponent<Dragable>().position = Interactable.Position.UpperGUI;
		ghost.AddComponent<BoxCollider2D>();
		return ghost;
	}

	/// <summary>
	/// Builds one cage prefab: the TCage component gets its verb and a CageCitizen child gets the
	/// six body parts.
	/// </summary>
	static GameObject Cage<TCage, TVerb>(string name, VerbumDatabase.Verb verb) where TCage : Cage where TVerb : VerbInteraction {
		var cage = Pre(name, typeof(TCage), typeof(TVerb), typeof(ShakeObject));
		Sprite(cage, name);
		cage.AddComponent<BoxCollider2D>();
		cage.GetComponent<TCage>().verb = verb;
		// With an empty suffix the parts go to CageCitizen fields named exactly head, body,
		// armLeft, armRight, legLeft and legRight.
		BodyParts(Obj("CageCitizen", cage.transform, typeof(CageCitizen)).GetComponent<CageCitizen>(), "");
		return cage;
	}

	/// <summary>
	/// BuildGame calls this for the coin controller; a coin is worth 1 and waits 3 seconds before
	/// it can be picked up.
	/// </summary>
	static GameObject CoinPrefab() {
		var coin = Pre("Coin", typeof(Coin));
		Sprite(coin, "coin");
		coin.AddComponent<BoxCollider2D>();
		coin.AddComponent<Clickable>();
		Obj("Sparkle", coin.transform, typeof(ParticleSystem));
		var c = coin.GetComponent<Coin>();
		c.coinValue = 1;
		c.waitTimeUntilPickup = 3f;
		c.pickUpXSpeed = Curve(0, 0, 1, 1);
		c.pickUpYSpeed = Curve(0, 0, 1, 1);
		// The bounce rises from 0 to 1 at the halfway point and falls back to 0.
		c.bounceHeight = Curve(0, 0, 0.5f, 1, 1, 0);
		c.bounceMoveSpeed = Curve(0, 1, 1, 0);
		return coin;
	}

	/// <summary>
	/// Builds the GUI under one root at guiOrigin, far from the world along x, where the GUI camera
	/// alone looks, with every GUI object on the GUI layer.
	/// </summary>
	static void BuildGUI(GameController game) {
		var root = Obj("MainGUI", null, typeof(MainGUI));
		root.layer = Interactable.guiLayer;
		root.transform.position = guiOrigin;
		var gui = root.GetComponent<MainGUI>();
		// Builds one clickable GUI part: a child named and drawn by name, with a collider and the
		// given component, which must be or bring a Clickable, since the next lines ask for one.
		Func<string, Vector3, Type, GameObject> part = (name, at, type) => {
			var go = Obj(name, root.transform);
			go.layer = Interactable.guiLayer;
			Sprite(go, name);
			go.AddComponent<BoxCollider2D>();
			go.AddComponent(type);
			// The touch area follows the height: BuildMeter at y 5 goes to the upper GUI, Builder
			// at y -4 to the lower one, and ShopGUI at y 0 to the upper, as 0 is not below 0.
			go.GetComponent<Clickable>().position = at.y < 0 ? Interactable.Position.LowerGUI : Interactable.Position.UpperGUI;
			go.transform.localPosition = at;
			return go;
		};
		gui.background = Sprite(Obj("Background", root.transform), "background");
		gui.background.gameObject.layer = Interactable.guiLayer;
		// Scaled to 20 by 15 units so it covers the GUI camera's view.
		gui.background.transform.localScale = new Vector3(20, 15, 1);

		var meter = part("BuildMeter", new Vector3(-6, 5, 0), typeof(BuildMeter)).GetComponent<BuildMeter>();
		meter.fillBar = Obj("FillBar", meter.transform, typeof(FillBar)).GetComponent<FillBar>();
		meter.fillBar.fill = Obj("Fill", meter.fillBar.transform).transform;
		gui.buildMeter = meter;
		var builder = part("Builder", new Vector3(-6, -4, 0), typeof(Builder));
		// The Builder starts on the "idle" controller; the three names below are the animation
		// states it switches between.
		builder.AddComponent<Animator>().runtimeAnimatorController = Controller("idle");
		builder.AddComponent<HighlightableObject>();
		gui.builder = builder.GetComponent<Builder>();
		gui.builder.idleAnimName = "idle";
		gui.builder.activeAnimName = "active";
		gui.builder.passiveAnimName = "passive";
		var blueprint = Obj("BuildingBluePrint", root.transform, typeof(BuildingBluePrint));
		// The blueprint's renderer starts off, so it is not drawn until it is turned on.
		Sprite(blueprint, "blueprint").enabled = false;
		gui.builder.buildingBluePrint = blueprint.GetComponent<BuildingBluePrint>();
		var coinDisplay = part("CoinDisplay", new Vector3(6, 5, 0), typeof(CoinDisplay)).GetComponent<CoinDisplay>();
		coinDisplay.coinText = Obj("Coins", coinDisplay.transform, typeof(TextMesh)).GetComponent<TextMesh>();
		gui.coinDisplay = coinDisplay;
		// The coin icon sits one unit left of the coin count.
		gui.coin_general = part("Coin", new Vector3(5, 5, 0), typeof(AnimatedClickableGUIObject)).GetComponent<AnimatedClickableGUIObject>();
		gui.shopButton = part("ShopButton", new Vector3(6, -4, 0), typeof(AnimatedClickableGUIObject)).GetComponent<AnimatedClickableGUIObject>();
		// the menu camera draws the shop's items over its middle
		var shopGUI = part("ShopGUI", Vector3.zero, typeof(ShopGUI)).GetComponent<ShopGUI>();
		// The panel's own collider is turned off so it takes no clicks; its tabs and items do.
		shopGUI.GetComponent<BoxCollider2D>().enabled = false;
		shopGUI.shoppingBag = Obj("ShoppingBag", shopGUI.transform, typeof(ShoppingBag)).GetComponent<ShoppingBag>();
		// Four tabs 2 units apart at y 2, from x -3 to 3; BuildGame later moves them under the
		// shop menu.
		shopGUI.natureTab = Button("NatureTab", shopGUI.transform, new Vector3(-3, 2, 0), Interactable.Position.UpperGUI);
		shopGUI.roadsTab = Button("RoadsTab", shopGUI.transform, new Vector3(-1, 2, 0), Interactable.Position.UpperGUI);
		shopGUI.structuresTab = Button("StructuresTab", shopGUI.transform, new Vector3(1, 2, 0), Interactable.Position.UpperGUI);
		shopGUI.cityDecorTab = Button("CityDecorTab", shopGUI.transform, new Vector3(3, 2, 0), Interactable.Position.UpperGUI);
		// each tab's name, in the language of the game
		foreach (var tab in new[] { shopGUI.natureTab, shopGUI.roadsTab, shopGUI.structuresTab, shopGUI.cityDecorTab }) {
			var text = Obj(tab.name + "Text", tab.transform, typeof(TextMesh), typeof(LocalizedLabel));
			// The key is "shop" plus the tab's name without "Tab": a tab named CityDecorTab reads
			// the string shopCityDecor.
			text.GetComponent<LocalizedLabel>().stringKey = "shop" + tab.name.Replace("Tab", "");
		}
		gui.shopGUI = shopGUI;

		var edit = Obj("EditModeGUI", root.transform, typeof(EditModeGUI)).GetComponent<EditModeGUI>();
		edit.gameObject.layer = Interactable.guiLayer;
		edit.claws = Obj("Claws", edit.transform, typeof(Animator)).GetComponent<Animator>();
		edit.pickedUpSprite = Sprite(Obj("PickedUp", edit.transform), "picked up");
		// The edit buttons sit in one lower row at y -4, 2 units apart from x -2 to 4.
		edit.placeButton = Button("PlaceButton", edit.transform, new Vector3(-2, -4, 0), Interactable.Position.LowerGUI);
		edit.deleteButton = Button("DeleteButton", edit.transform, new Vector3(0, -4, 0), Interactable.Position.LowerGUI);
		edit.pickUpButton = Button("PickUpButton", edit.transform, new Vector3(2, -4, 0), Interactable.Position.LowerGUI);
		edit.exitButton = Button("ExitButton", edit.transform, new Vector3(4, -4, 0), Interactable.Position.LowerGUI);
		gui.editModeGui = edit;

		var unlock = Obj("UnlockGUI", root.transform, typeof(UnlockGUI)).GetComponent<UnlockGUI>();
		unlock.gameObject.layer = Interactable.guiLayer;
		unlock.moveTime = 1f;
		unlock.controlPointDistance = 2f;
		unlock.showScreenTime = 3f;
		// A single confetti emitter.
		unlock.particleEffects = new[] { Obj("Confetti", unlock.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>() };
		// Two helpers: one makes a drawn background, the other an Unlock_Sprite, each a child of
		// the unlock GUI.
		Func<string, SpriteRenderer> background = name => Sprite(Obj(name, unlock.transform), name);
		Func<string, Unlock_Sprite> unlockSprite = name => Obj(name, unlock.transform, typeof(SpriteRenderer), typeof(Unlock_Sprite)).GetComponent<Unlock_Sprite>();
		unlock.buildingBackgroundSprite = background("BuildingBackground");
		unlock.buildingBackgroundHightlight = unlock.buildingBackgroundSprite.gameObject.AddComponent<HighlightableObject>();
		unlock.buildingUnlockObject = unlockSprite("BuildingUnlock");
		unlock.roadBackgroundSprite = background("RoadBackground");
		unlock.roadBackgroundHightlight = unlock.roadBackgroundSprite.gameObject.AddComponent<HighlightableObject>();
		unlock.roadUnlockObject = unlockSprite("RoadUnlock");
		unlock.lettersBackgroundSprite = background("LettersBackground");
		unlock.lettersBackgroundHighlight = unlock.lettersBackgroundSprite.gameObject.AddComponent<HighlightableObject>();
		// Five letter and five item unlock slots, and three citizen ones below.
		unlock.lettersUnlockSprites = Enumerable.Range(0, 5).Select(i => unlockSprite("LetterUnlock" + i)).ToList();
		unlock.itemBackgroundSprite = background("ItemsBackground");
		unlock.itemBackgroundHighlight = unlock.itemBackgroundSprite.gameObject.AddComponent<HighlightableObject>();
		unlock.itemUnlockSprites = Enumerable.Range(0, 5).Select(i => unlockSprite("ItemUnlock" + i)).ToList();
		unlock.citizenBackgroundSprite = background("CitizensBackground");
		unlock.citizenBackgroundHighlight = unlock.citizenBackgroundSprite.gameObject.AddComponent<HighlightableObject>();
		unlock.citizenUnlockSprites = Enumerable.Range(0, 3).Select(i => {
			// Each citizen slot is an Unlock_Sprite_Citizen with six body parts whose sprites are
			// cleared at first; Look skips a renderer with no sprite.
			var go = Obj("CitizenUnlock" + i, unlock.transform, typeof(Unlock_Sprite_Citizen));
			var u = go.GetComponent<Unlock_Sprite_Citizen>();
			// the parts get the art of the citizen it shows
			foreach (var part in BodyParts(u, "")) part.sprite = null;
			// Cast to the base type so the list matches citizenUnlockSprites.
			return (Unlock_Sprite)u;
		}).ToList();
		gui.unlockGUI = unlock;

		// the confirm menu, the city signs and the spectator's way home
		var confirm = Obj("ConfirmMenu", root.transform, typeof(ConfirmMenu)).GetComponent<ConfirmMenu>();
		// on the upper GUI, which the tutorial leaves open while a bought tree is placed
		confirm.confirmButton = Button("Confirm", root.transform, new Vector3(-1, 3.5f, 0), Interactable.Position.UpperGUI);
		// Both buttons are children of the GUI root, not of the ConfirmMenu, at x -1 and 1 along y
		// 3.5.
		confirm.cancelButton = Button("Cancel", root.transform, new Vector3(1, 3.5f, 0), Interactable.Position.UpperGUI);

		var signs = game.citySignController;
		// Four avatar sprites, numbered 0 to 3.
		signs.avatars = Enumerable.Range(0, 4).Select(i => Blank("avatar " + i)).ToList();
		var startSign = Button("CityStartSign", root.transform, new Vector3(0, -2, 0), Interactable.Position.LowerGUI).gameObject;
		var cityStartSign = startSign.AddComponent<CityStartSign>();
		// Three slot buttons at local x -1, 1 and 3 (for i = 1 the x is -3 + 2 = -1), each below
		// the start sign.
		cityStartSign.slotChoices = Enumerable.Range(1, 3).Select(i => Button("Slot" + i, startSign.transform, new Vector3(-3 + 2 * i, -1.5f, 0), Interactable.Position.LowerGUI)).ToList();
		// One TextMesh per slot, so slotNames[i] labels slotChoices[i].
		cityStartSign.slotNames = cityStartSign.slotChoices.Select(c => c.gameObject.AddComponent<TextMesh>()).ToList();
		signs.guiStartSign = cityStartSign;
		// clicked at the tutorial's end, while only the upper GUI takes touches
		var inGameSign = Button("CitySign", null, new Vector3(1, 1, 1), Interactable.Position.UpperGUI).gameObject;
		// The in-game sign has no parent and sits in the world at (1, 1, 1), hidden until it is
		// needed.
		signs.inGameSign = inGameSign.AddComponent<CitySign>();
		signs.inGameSign.cityNameText = Obj("Name", inGameSign.transform, typeof(TextMesh)).GetComponent<TextMesh>();
		signs.inGameSign.avatarRenderer = Sprite(Obj("Avatar", inGameSign.transform), "avatar");
		inGameSign.SetActive(false);

		var spectator = Obj("SpectatorGUI", root.transform, typeof(SpectatorGUI)).GetComponent<SpectatorGUI>();
		spectator.gameObject.layer = Interactable.guiLayer;
		spectator.homeButton = Button("Home", spectator.transform, new Vector3(-6, 4, 0), Interactable.Position.UpperGUI);
		// The spectator GUI starts hidden, with only its home button.
		spectator.gameObject.SetActive(false);
	}

	// the promotion list is read from the XML shipped with the game, where a build keeps it as a file
	static void BuildCrossPromotion() {
		var list = Obj("CrossPromotion", null, typeof(CrossPromotionController)).GetComponent<CrossPromotionController>();
		list.gameObject.layer = Interactable.guiLayer;
		// The list sits at (992.5, 0.5, 0), left of the GUI camera's centre.
		list.transform.position = guiOrigin + new Vector3(-7.5f, 0.5f, 0);
		// An absolute path turned into a file URI string, which is what the controller takes as
		// its location.
		list.xmlFileLocation = new Uri(Path.Combine(Application.streamingAssetsPath, "CrossPromotion", "CrossPromotion.xml")).AbsoluteUri;
		list.thisAppId = "minimo";
		list.currentLanguage = "English";
		list.defaultLanguage = "English";
		var item = Pre("CrossPromotionItem", typeof(CrossPromotionItem));
		item.layer = Interactable.guiLayer;
		Sprite(item, "promotion");
		item.AddComponent<BoxCollider2D>();
		// Promotion items take touches as part of the lower GUI.
		item.AddComponent<Clickable>().position = Interactable.Position.LowerGUI;
		var promo = item.GetComponent<CrossPromotionItem>();
		promo.guiIcon = Sprite(Obj("Icon", item.transform), "icon");
		promo.guiLabel = Obj("Label", item.transform, typeof(TextMesh)).GetComponent<TextMesh>();
		list.crossPromotionItemPrefab = item;
		// the area that scrolls the list lies behind its items
		var scroll = Obj("Scroll", null, typeof(CrossPromotionScrollController));
		scroll.layer = Interactable.guiLayer;
		scroll.transform.position = list.transform.position + new Vector3(0, 0, 1);
		// Stretched 8 units tall; the collider added after it is scaled with the transform too.
		scroll.transform.localScale = new Vector3(1, 8, 1);
		Sprite(scroll, "scroll area");
		scroll.AddComponent<BoxCollider2D>();
		scroll.AddComponent<Dragable>().position = Interactable.Position.LowerGUI;
		// listParent ties the drag area to the list it scrolls.
		scroll.GetComponent<CrossPromotionScrollController>().listParent = list;
	}

	// a citizen with the animation tester, opened by naming the scene at the start
	static void BuildAnimationTester() {
		// The full game scene is built first, then the tester is placed at (5, 6, 0), the point
		// the main camera looks at from z -10.
		BuildGame();
		var tester = Obj("CitizenAnimationTester", null, typeof(CitizenAnimationTester));
		CitizenBody(tester);
		tester.GetComponent<CitizenAnimationTester>().type = CitizenDatabase.CitizenType.baker;
		tester.transform.position = new Vector3(5, 6, 0);
	}

	// a citizen's animated body of six parts
	static CitizenAnimator CitizenBody(GameObject body) {
		// CitizenAnimator gets a new Animator on the same object, the citizen controller, and six
		// part renderers under the "Renderer" field suffix.
		var animator = body.AddComponent<CitizenAnimator>();
		animator.animator = body.AddComponent<Animator>();
		animator.animator.runtimeAnimatorController = CitizenAnimatorController();
		BodyParts(animator, "Renderer");
		return animator;
	}

	// head, body, left and right arm, left and right leg, each set on the owner's field of the part's name and suffix
	static SpriteRenderer[] BodyParts(Component owner, string suffix) {
		// The sprite name drops Left and Right, so both arms are drawn as "arm" and both legs as
		// "leg"; the owner's type must have a public field for each part name plus suffix, as
		// GetField finds only public ones and a missing field leaves null to fail on.
		return new[] { "head", "body", "armLeft", "armRight", "legLeft", "legRight" }.Select(part => {
			var renderer = Sprite(Obj(part, owner.transform), part.Replace("Left", "").Replace("Right", ""));
			owner.GetType().GetField(part + suffix).SetValue(owner, renderer);
			// ToArray runs the lazy Select at once, so the parts are made and the fields set even
			// when a caller drops the result.
			return renderer;
		}).ToArray();
	}
}
