/*
 * Developer test harness attached to a scene object. On Start it applies the setup chosen in the
 * inspector: starting coins, spawned structures, citizens and monsters, and a hidden hardware
 * cursor. On Update it maps keyboard shortcuts to game actions when enableDebugKeys is set. All
 * work goes through singletons such as GameController.instance, CoinController.instance,
 * TheGrid.instance and EditController.instance, so those must exist by the time Start runs. The W
 * key starts a two-step network chain, RandomUserFound then LevelLoaded, that ends in a spectator
 * game, while Update and OnGUI share guiScaling and guiScalingOnClick to animate a texture cursor
 * after each click.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

public class TestSetup : MonoBehaviour
{
    /// <summary>
    /// When set, Start adds startMoney coins once through CoinController.
    /// </summary>
    public bool addMoney;
    public int startMoney;
    public bool setStartLevel;
    public int startLevel;
    /// <summary>
    /// Each enable flag gates one spawn loop in Start; the loops run in the order structures,
    /// citizens, items, monsters.
    /// </summary>
    public bool enableStructureSpawn;
    public bool enableCitizenSpawn;
    public bool enableItemSpawn;
    public bool enableMonsterSpawn;
    /// <summary>
    /// Gates every keyboard shortcut in Update; the cursor animation below it runs regardless.
    /// </summary>
    public bool enableDebugKeys;
    public bool enableOnScreenDebug;

    /// <summary>
    /// When set, Start hides the hardware cursor and OnGUI draws mouseTex at the mouse position
    /// instead.
    /// </summary>
    public bool useCursor;
    public Texture2D mouseTex;
    /// <summary>
    /// Progress of the click animation, raised by 4 per second in Update; OnGUI draws the custom
    /// cursor only while it is below 1.
    /// </summary>
    protected float guiScaling;

    protected Vector3 clickPosition;
    protected Vector3 endPosition;

    /// <summary>
    /// Parallel to structurePositions: entry i is built at structurePositions[i], so that list
    /// needs at least as many entries as this one or Start throws an index error.
    /// </summary>
    public List<StructureDatabase.StructureType> structures = new List<StructureDatabase.StructureType>();
    public List<Vector2> structurePositions = new List<Vector2>();
    public List<CitizenDatabase.CitizenType> citizens = new List<CitizenDatabase.CitizenType>();
    public List<ItemDatabase.Noun> items = new List<ItemDatabase.Noun>();
    public List<MonsterDatabase.MonsterType> monsters = new List<MonsterDatabase.MonsterType>();

    protected ItemDatabase.Noun itemType = ItemDatabase.Noun.none;

    /// <summary>
    /// Scale factor for the drawn cursor; 1 means idle, and a click drops it to 0 and restarts the
    /// grow animation.
    /// </summary>
    protected float guiScalingOnClick = 1;

    /// <summary>
    /// Runs once when the component starts, before the first Update, so the spawned objects exist
    /// before any debug key can act on them.
    /// </summary>
    void Start()
    {
        if (addMoney)
        {
            CoinController.instance.AddCoins(startMoney);
        }

        if (setStartLevel)
        {
        }

        if (enableStructureSpawn)
        {
            // Each structure type is resolved through structureDatabase and placed at its matching
            // position.
            for (int i = 0; i < structures.Count; i++)
            {
                GameController.instance.buildingController.AddNewBuilding(structurePositions[i], GameController.instance.structureDatabase.GetStructure(structures[i]));
            }
        }

        if (enableCitizenSpawn)
        {
            // Every configured citizen spawns at the same fixed point (-15, 4, 0).
            for (int i = 0; i < citizens.Count; i++)
            {
                GameController.instance.citizenController.AddNewCitizen(new Vector3(-15, 4, 0), GameController.instance.citizenDatabase.GetCitizen(citizens[i]));
            }
        }

        if (enableItemSpawn)
        {
            // Item spawning goes ahead only when structure spawning is also on; otherwise a
            // warning is logged and no items are handled.
            if (!enableStructureSpawn)
            {
                Debug.LogWarning("Spawn buildings before you spawn items - they need a home. You wouldn't want to be homeless, no?");
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // Looks up a building by item type; a null result, meaning no match, is
                    // skipped by the check below.
                    Building building = GameController.instance.buildingController.GetBuildingFromItemType(items[i]);

                    if (building != null)
                    {
                    }
                }
            }
        }

        if (enableMonsterSpawn)
        {
            // Every configured monster spawns at the fixed point (-17, 5, 0), resolved through
            // monsterDatabase.GetMonsterDataFromType.
            for (int i = 0; i < monsters.Count; i++)
            {
                GameController.instance.monsterController.AddMonster(new Vector3(-17, 5, 0), GameController.instance.monsterDatabase.GetMonsterDataFromType(monsters[i]));
            }
        }

        if (useCursor)
        {
            // Hides the system pointer so that only the texture drawn in OnGUI marks the mouse.
            Screen.showCursor = false;
        }
    }

    /// <summary>
    /// Coroutine that waits 240 seconds of game time, then adds one monster of the given type at
    /// (-17, 5, 0); it only runs if started with StartCoroutine.
    /// </summary>
    protected IEnumerator SpawnMonster(MonsterDatabase.MonsterType monster)
    {
		Debug.Log("spawn monster in 240 ");
        yield return new WaitForSeconds(240);

        GameController.instance.monsterController.AddMonster(new Vector3(-17, 5, 0), GameController.instance.monsterDatabase.GetMonsterDataFromType(monster));

        yield return null;
    }

    void Update()
    {
        if (enableDebugKeys)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                // Asks the server for a random user; the reply goes to RandomUserFound, which then
                // fetches that user's save.
                ServerCommunication.instance.GetRandomUser(RandomUserFound);
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                // Mouse pixels are divided by the screen size to get 0..1 screen coordinates, e.g.
                // (480, 270) on a 960x540 screen gives (0.5, 0.5). These are passed to the helper
                // with 0 and the main camera.
                Vector2 position = HelperFunctions.NormalizedScreenPointToWorldPosition(
                    new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height),
                    0,
                    MainCameraControls.instance.camera);

                GameController.instance.slimeController.AddNewSlime(position);
            }

            // R is a modifier: holding R and pressing 1, 2 or 3 lays a dirt, cobble or blue road
            // under the mouse.
            if (Input.GetKey(KeyCode.R))
            {
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    Vector2 position = HelperFunctions.NormalizedScreenPointToWorldPosition(
                        new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height),
                        0,
                        MainCameraControls.instance.camera);

                    GameController.instance.roadController.AddRoad(position, GameController.instance.roadDatabase.GetRoadData(RoadDatabase.RoadType.Road_Dirt));
                }
                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    Vector2 position = HelperFunctions.NormalizedScreenPointToWorldPosition(
                        new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height),
                        0,
                        MainCameraControls.instance.camera);

                    GameController.instance.roadController.AddRoad(position, GameController.instance.roadDatabase.GetRoadData(RoadDatabase.RoadType.Road_Cobble));
                }
                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    Vector2 position = HelperFunctions.NormalizedScreenPointToWorldPosition(
                        new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height),
                        0,
                        MainCameraControls.instance.camera);

                    GameController.instance.roadController.AddRoad(position, GameController.instance.roadDatabase.GetRoadData(RoadDatabase.RoadType.Road_Blue));
                }
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                GameController.instance.progressionSystem.AddXp(1);
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                GameController.instance.itemController.AddNewSkyItem(GameController.instance.itemDatabase.GetItem(ItemDatabase.Noun.cake), GameController.instance.buildingController.GetRandomStructure().transform);
            }

            if (Input.GetKeyDown(KeyCode.K))
            {
                // K writes all five databases out, one after another, in this order.
                GameController.instance.itemDatabase.Save();
                GameController.instance.letterDatabase.Save();
                GameController.instance.citizenDatabase.Save();
                GameController.instance.monsterDatabase.Save();
                GameController.instance.structureDatabase.Save();
            }

            if (Input.GetKeyDown(KeyCode.G))
            {
                // Flips grid visibility using the grid's current showGrid value.
                TheGrid.instance.ShowGrid(!TheGrid.instance.showGrid);
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                // M also acts as the modifier for monster spawning below, so the frame M goes down
                // adds 100 coins even when M is held to spawn a monster.
                CoinController.instance.AddCoins(100);
            }

            // Holding P and pressing 1 to 4 spawns that many citizens at the screen centre, one
            // more type per digit: soccer player, clown, doctor, fireman.
            if (Input.GetKey(KeyCode.P))
            {
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.soccerPlayer);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.soccerPlayer);
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.clown);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.soccerPlayer);
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.clown);
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.doctor);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha4))
                {
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.soccerPlayer);
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.clown);
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.doctor);
                    GameController.instance.citizenController.AddNewCitizen(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1), CitizenDatabase.CitizenType.fireman);
                }
            }

            if (Input.GetKeyDown(KeyCode.X))
            {
                // Saves the current game state, passing true.
                GameController.instance.stateController.SaveGameState(true);
            }

            // Holding T and pressing keypad 1, 2 or 3 drives the tutorial finger: down, up,
            // active.
            if (Input.GetKey(KeyCode.T))
            {
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    TutorialController.instance.finger.SetFingerDown();
                }
                if (Input.GetKeyDown(KeyCode.Keypad2))
                {
                    TutorialController.instance.finger.SetFingerUp();
                }
                if (Input.GetKeyDown(KeyCode.Keypad3))
                {
                    TutorialController.instance.finger.SetFingerActive();
                }
            }

            // Holding Q and pressing 1 or 2 switches the localization language to Danish or
            // English by name.
            if (Input.GetKey(KeyCode.Q))
            {
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    LocalizationController.get.ChangeLanguage("Danish");
                }
                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    LocalizationController.get.ChangeLanguage("English");
                }
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                GameController.instance.fartCloudcontroller.AddFart(HelperFunctions.ScreenPointToWorldPosition(Input.mousePosition));
            }

            if (Input.GetKeyDown(KeyCode.Delete))
            {
                // Finds the grid tile under the mouse; both the tile and its connected structure
                // can be null, and either case does nothing.
                GridTile tile = TheGrid.instance.GetTileAtWorldPosition(HelperFunctions.ScreenPointToWorldPosition(Input.mousePosition));

                if (tile != null)
                {
                    if (tile.connectStructure != null)
                    {
                        tile.connectStructure.DestroyStructure();
                    }
                }
            }

            // Holding M and pressing 1 to 4 picks slime, thief, fart or tickle. Also holding H
            // spawns the monster at home, otherwise it spawns at the mouse's world position.
            if (Input.GetKey(KeyCode.M))
            {
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    if (Input.GetKey(KeyCode.H))
                    {
                        GameController.instance.monsterController.AddMonsterAtHome(MonsterDatabase.MonsterType.slime);
                    }
                    else
                    {
                        GameController.instance.monsterController.AddMonster(HelperFunctions.ScreenPointToWorldPosition(Input.mousePosition), MonsterDatabase.MonsterType.slime);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    if (Input.GetKey(KeyCode.H))
                    {
                        GameController.instance.monsterController.AddMonsterAtHome(MonsterDatabase.MonsterType.thief);
                    }
                    else
                    {
                        GameController.instance.monsterController.AddMonster(HelperFunctions.ScreenPointToWorldPosition(Input.mousePosition), MonsterDatabase.MonsterType.thief);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    if (Input.GetKey(KeyCode.H))
                    {
                        GameController.instance.monsterController.AddMonsterAtHome(MonsterDatabase.MonsterType.fart);
                    }
                    else
                    {
                        GameController.instance.monsterController.AddMonster(HelperFunctions.ScreenPointToWorldPosition(Input.mousePosition), MonsterDatabase.MonsterType.fart);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Alpha4))
                {
                    if (Input.GetKey(KeyCode.H))
                    {
                        GameController.instance.monsterController.AddMonsterAtHome(MonsterDatabase.MonsterType.tickle);
                    }
                    else
                    {
                        GameController.instance.monsterController.AddMonster(HelperFunctions.ScreenPointToWorldPosition(Input.mousePosition), MonsterDatabase.MonsterType.tickle);
                    }
                }
            }
            // Holding C with keypad 1 to 4 logs whether points 20 units left, right, down and up
            // of the origin are inside the camera view.
            if (Input.GetKey(KeyCode.C))
            {
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    Debug.Log(HelperFunctions.IsPositionWithinCamera(new Vector3(-20, 0, 0)));
                }

                if (Input.GetKeyDown(KeyCode.Keypad2))
                {
                    Debug.Log(HelperFunctions.IsPositionWithinCamera(new Vector3(20, 0, 0)));
                }

                if (Input.GetKeyDown(KeyCode.Keypad3))
                {
                    Debug.Log(HelperFunctions.IsPositionWithinCamera(new Vector3(0, -20, 0)));
                }

                if (Input.GetKeyDown(KeyCode.Keypad4))
                {
                    Debug.Log(HelperFunctions.IsPositionWithinCamera(new Vector3(0, 20, 0)));
                }

                if (Input.GetKeyDown(KeyCode.Keypad5))
                {
                    GameController.instance.itemController.AddNewSkyItem(GameController.instance.itemDatabase.GetItem(ItemDatabase.Noun.cat), GameController.instance.buildingController.GetRandomStructure().transform);
                }

                if (Input.GetKeyDown(KeyCode.Keypad6))
                {
                    // Sets what the first citizen in the scene wants; with no citizens present
                    // this index access throws.
                    GameController.instance.citizenController.citizenObjectsInScene[0].wantsItemType = ItemDatabase.Noun.cat;
                }
            }

            // E toggles edit mode by asking EditController whether editing is already on.
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (!EditController.instance.IsEditOn())
                {
                    EditController.instance.StartEdit();
                }
                else
                {
                    EditController.instance.EndEdit();
                }
            }
        }
                
        if (useCursor)
        {
            // A left click restarts the cursor animation: the scale and its progress both drop to
            // 0.
            if (Input.GetMouseButtonDown(0))
            {
                guiScalingOnClick = 0;
                guiScaling = 0;
            }

            // Once guiScaling reaches 1, Mathf.Lerp clamps and returns exactly 1, so this branch
            // stops. At 60 fps the first frame gives guiScaling 0.067 and scale 0.2 + 0.8 * 0.067
            // ≈ 0.25, and the animation ends after about 0.25 seconds.
            if (guiScalingOnClick != 1)
            {
                guiScaling += Time.deltaTime * 4;
                guiScalingOnClick = Mathf.Lerp(0.2f, 1, guiScaling);
            }
        }
    }

    /// <summary>
    /// Callback for GetRandomUser. It reads the reply as a JSON object and requests save slot 1 for
    /// the user's "shortCode". A missing key or a non-string value throws here.
    /// </summary>
    void RandomUserFound(string text)
    {
        var document = JsonReader.Deserialize<Dictionary<string, object>>(text);

        ServerCommunication.instance.GetSaveGame(1, (string)document["shortCode"], LevelLoaded);
    }

    /// <summary>
    /// Callback for GetSaveGame. It logs the raw reply, then starts a spectator game from the
    /// "saveData" string in the JSON object.
    /// </summary>
    void LevelLoaded(string text)
    {
        Debug.Log("Level loaded from net: " + text);
		var document = JsonReader.Deserialize<Dictionary<string, object>>(text);
		GameController.instance.startGameController.StartSpectatorGame((string)document["saveData"]);
    }
    /// <summary>
    /// Coroutine that adds xp one point at a time. Each point costs one frame, then any time while
    /// pauseGame is true, then one second. For xp = 3 that is about three seconds, plus any paused
    /// time.
    /// </summary>
    IEnumerator AddXpToNextBuilding(int xp)
    {
        int i = 0;

        while(i < xp)
        {
            yield return null;
            // Pause is checked only before the one-second wait, so a pause that starts during that
            // wait does not hold back the next point.
            while(GameController.instance.pauseGame)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1);
            GameController.instance.progressionSystem.AddXp(1);
            i++;
        }
        yield return null;
    }

    void OnGUI()
    {
        if (useCursor)
        {
            if (guiScaling < 1)
            {
                GUI.depth = -1;
                // The rectangle is the texture size times the scale times 0.75, centred on the
                // mouse. GUI y runs downward, so the mouse y is flipped from the screen height.
                // For a 64-pixel texture at scale 1 the cursor is 48 pixels wide and offset 24
                // pixels.
                GUI.DrawTexture(new Rect(Input.mousePosition.x - (mouseTex.width / 2 * guiScalingOnClick * 0.75f), Screen.height - Input.mousePosition.y - (mouseTex.height / 2 * guiScalingOnClick * 0.75f), mouseTex.width * guiScalingOnClick * 0.75f, mouseTex.height * guiScalingOnClick * 0.75f), mouseTex);
            }
        }

        // Draws one row of four 100x100 buttons; each fires on the frame it is clicked and repeats
        // the action of the L, M, G and E keys.
        if (enableOnScreenDebug)
        {
            float size = 100;

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Add xp", GUILayout.Width(size), GUILayout.Height(size)))
            {
                GameController.instance.progressionSystem.AddXp(1);
            }
            if (GUILayout.Button("Add money", GUILayout.Width(size), GUILayout.Height(size)))
            {
                CoinController.instance.AddCoins(100);
            }
            if (GUILayout.Button("Toggle Grid", GUILayout.Width(size), GUILayout.Height(size)))
            {
                TheGrid.instance.ShowGrid(!TheGrid.instance.showGrid);
            }
            if (GUILayout.Button("Edit mode", GUILayout.Width(size), GUILayout.Height(size)))
            {
                if (!EditController.instance.IsEditOn())
                {
                    EditController.instance.StartEdit();
                }
                else
                {
                    EditController.instance.EndEdit();
                }
            }
            GUILayout.EndHorizontal();
        }
    }
}
