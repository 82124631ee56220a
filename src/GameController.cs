/*
 * Gives other scripts one shared access point to the game's databases and controllers, and drives
 * start-up, loading from a save, clearing the scene, pausing and session analytics. The instance
 * getter finds the scene object or, failing that, loads a prefab from Resources and runs Init on
 * it; Start runs Init if it has not run yet. Init sets up the subsystems in a fixed order and
 * reports a session start. Application pause saves the game state and reports a session end, and
 * resuming reports a new start. LoadGameState hands each saved list to its controller, and
 * ClearEntireScene resets them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// RequireComponent only makes Unity add these components to the same GameObject. The public fields
/// below still have to be assigned to reach them.
/// </summary>
[RequireComponent (typeof (RoadDatabase))]
[RequireComponent (typeof (StateController))]
[RequireComponent (typeof (EditorController))]
[RequireComponent (typeof (CitySignController))]
[RequireComponent (typeof (DecorController))]
[RequireComponent (typeof (OvenController))]
[RequireComponent (typeof (CageController))]
[RequireComponent (typeof (LettersController))]
[RequireComponent (typeof (MonsterController))]
[RequireComponent (typeof (CitizenController))]
[RequireComponent (typeof (BuildingController))]
[RequireComponent (typeof (SlimeController))]
[RequireComponent (typeof (RoadController))]
[RequireComponent (typeof (ProgressionSystem))]
[RequireComponent (typeof (FartCloudController))]
[RequireComponent (typeof (Interaction))]
[RequireComponent (typeof (DecorDatabase))]
[RequireComponent (typeof (LettersDatabase))]
[RequireComponent (typeof (MonsterDatabase))]
[RequireComponent (typeof (CitizenDatabase))]
[RequireComponent (typeof (ItemDatabase))]
[RequireComponent (typeof (StructureDatabase))]
[RequireComponent (typeof (DayNightControl))]
public class GameController : MonoBehaviour {
	/// <summary>
	/// Raised by PauseGame with the new pause state.
	/// </summary>
	public Action<bool> pauseEvent;
	public Action gameStartEvent;
	private static GameController _instance;
	[HideInInspector]
	public bool isStartScreen;
	[HideInInspector]
	public bool isOnlineSpectator;
	public static bool isSchoolVersion;
	public string versionNumber;
	public bool firstStart;
	public bool skipTutorialOnFirstStart;
	protected bool ranInit;

	/// <summary>
	/// The scene is searched only while no instance is cached. A prefab is created only when none
	/// is found and the application is neither quitting nor loading a level; in those cases null is
	/// returned. Init runs right away on a created controller, and ranInit then stops its Start
	/// from running Init again.
	/// </summary>
	public static GameController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(GameController)) as GameController;

				if (_instance == null && !_isApplicationQuitting && !(Application.isLoadingLevel)) {
					Debug.LogWarning ("No instance of GameController found - creating new instance now");
					GameObject gameController = Instantiate (Resources.Load ("Controllers/GameController", typeof(GameObject))) as GameObject;
					_instance = gameController.GetComponent<GameController> ();	
					_instance.Init ();
				}
			}
			
			return _instance;
		}
	}
	
	void Start () {
		if (!ranInit) {
			Init ();
		}	
	}
	
	/// <summary>
	/// Static so the static instance getter can read it. It is set in OnApplicationQuit and never
	/// cleared.
	/// </summary>
	protected static bool _isApplicationQuitting = false;
	void OnApplicationQuit () {
		_isApplicationQuitting = true;
	}

	//Game managers
	public Interaction interaction;
	public DayNightControl dayNightControl;
	public StructureDatabase structureDatabase;
	public ItemDatabase itemDatabase;
	public CitizenDatabase citizenDatabase;
	public MonsterDatabase monsterDatabase;
	public LettersDatabase letterDatabase;
	public DecorDatabase decorDatabase;
	public VerbumDatabase verbumDatabase;
	public RoadDatabase roadDatabase;


	//Controllers
	public BuildingController buildingController;
	public RoadController roadController;
	public SlimeController slimeController;
	public CageController cageController;
	public OvenController ovenController;
	public DecorController decorController;
	public CitySignController citySignController;
	public FartCageController fartCageController;
	public CitizenController citizenController;
	public MonsterController monsterController;
	public ItemController itemController;
	public LettersController lettersController;
	public FartCloudController fartCloudcontroller;
	public ProgressionSystem progressionSystem;
	public WordController wordController;
	public StateController stateController;
	public EditorController editorController;
	public StartScreenController startScreenController;
	public StartGameController startGameController;
	/// <summary>
	/// Sent with every session start and end event.
	/// </summary>
	public static bool isLiteVersion = true;

	protected Languages language {
		get {
			return LocalizationController.get.language;
		}	
	}

	public int timesShopOpened = 0;
	protected DateTime sessionStartTime;
	/// <summary>
	/// Runs once per controller, guarded by ranInit. The analytics super properties are added only
	/// while Platform is absent. The hasPlayedBefore PlayerPrefs key makes FirstTimePlaying true
	/// only on the run that first creates that key.
	/// </summary>
	protected void Init () {
		Debug.Log ("GAMECONTROLLER INIT");
		ranInit = true;
		
		stateController.SetupStateController ();
		progressionSystem.SetupProgressionSystem ();
		SetupObjectControllers ();
		progressionSystem.unlockedNewAreaEvent += ovenController.CheckOvenProduction;
		citySignController.Setup ();
		dayNightControl.StartDayNightRoutine ();
		monsterController.Setup ();
		MainGUI.instance.SetupGUI ();
		Resources.UnloadUnusedAssets ();
		ShopController.instance.Setup ();
		editorController.SetupEditorSpecialObjects ();
		isStartScreen = true;
		startScreenController.SetupStartScreen ();
		NotificationManager.UpdateReminderNotifications ();
		AudioController.instance.soundVolume = 1;
		if (!Mixpanel.SuperProperties.ContainsKey ("Platform")) {
			Mixpanel.SuperProperties.Add ("Platform", Application.platform.ToString ());
			Mixpanel.SuperProperties.Add ("Resolution", string.Format ("{0}x{1}", Screen.width, Screen.height));
			Mixpanel.SuperProperties.Add ("SystemLanguage", Application.systemLanguage.ToString ());
			Mixpanel.SuperProperties.Add ("Version", versionNumber);
			bool firstTimePlaying = false;
			if (!PlayerPrefs.HasKey ("hasPlayedBefore")) {
				PlayerPrefs.SetInt ("hasPlayedBefore", 1);
				firstTimePlaying = true;
			}
			Mixpanel.SuperProperties.Add ("FirstTimePlaying", firstTimePlaying);
		}
		SessionStartMixPanel (false);
		sessionStartTime = DateTime.Now;
	}

	public void OnApplicationPause (bool state) {
		// Pause changes are ignored while CertificateController.postingToFacebook is set and in
		// the Unity editor. This is the only caller of SessionEndMixPanel shown here, so session
		// end is not reported from the editor.
		if (CertificateController.postingToFacebook || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			return;
		}
		// Unity passes false on resume: FirstTimePlaying is cleared, a new session start is sent
		// and the start time is reset. On pause the game state is saved before the session end is
		// sent.
		if (!state) {
			Mixpanel.SuperProperties ["FirstTimePlaying"] = false;
			SessionStartMixPanel (true);
			sessionStartTime = DateTime.Now;
		} else {
			stateController.SaveGameState (true);
			SessionEndMixPanel ();
		}
	}

	public void SessionStartMixPanel (bool startedFromPause) {
		// SessionStart is sent only outside the editor.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor) {
			Mixpanel.SendEvent ("SessionStart", new Dictionary<string, object> () {
				{
					"StartedFromPause",
					startedFromPause 
				},
				{ "IsLite",
					isLiteVersion
				}
			});
		}
	}

	public void SessionEndMixPanel () {
		Mixpanel.SendEvent ("SessionEnd", new Dictionary<string, object> () {
			{ "SessionDuration",
				(int)DateTime.Now.Subtract (sessionStartTime).TotalMinutes
			},
			{ "LevelReached",
				progressionSystem.GetLevel ()
			},
			{ "TimesShopOpened",
				timesShopOpened
			}, 
			{ "IsLite",
				isLiteVersion
			} 
		});
	}
	
	/// <summary>
	/// Resets eleven controllers. The oven, city sign and fart cage controllers are not reset here.
	/// </summary>
	public void ClearEntireScene () {
		Debug.Log ("Clear entire scene");
		buildingController.ResetController ();
		citizenController.ResetController ();
		decorController.ResetController ();
		slimeController.ResetController ();
		cageController.ResetController ();
		roadController.ResetController ();
		itemController.ResetController ();
		fartCloudcontroller.ResetController ();
		monsterController.ResetController ();
		lettersController.ResetController ();
		wordController.ResetController ();
	}
	
	/// <summary>
	/// Base setup for nine object controllers. Init calls it after the state and progression
	/// systems.
	/// </summary>
	public void SetupObjectControllers () {
		buildingController.SetupBase ();
		roadController.SetupBase ();
		slimeController.SetupBase ();
		citizenController.SetupBase ();
		monsterController.SetupBase ();
		itemController.SetupBase ();
		lettersController.SetupBase ();
		cageController.SetupBase ();
		decorController.SetupBase ();
	}

	/// <summary>
	/// Editor objects are destroyed before any saved object is created. XP and coins come first,
	/// then each object controller gets its saved list. The level size is set before the camera is
	/// moved to its saved position, and the word data and sky letter limit come last.
	/// </summary>
	public void LoadGameState (GameState gameState) {
		Debug.Log ("setting up from game state");
		editorController.DestroyEditorObjects ();
		progressionSystem.SetUpFromSaveFile (gameState.xp);
		CoinController.instance.SetCoins (gameState.totalGold);
		slimeController.SetupListOfBackendObjects (gameState.slime);
		decorController.SetupListOfBackendObjects (gameState.decors);
		buildingController.SetupListOfBackendObjects (gameState.buildings);
		cageController.SetupListOfBackendObjects (gameState.cages);
		fartCageController.SetupListOfBackendObjects (gameState.fartCages);
		citizenController.SetupListOfBackendObjects (gameState.citizen);
		roadController.SetupListOfBackendObjects (gameState.roads);
		fartCloudcontroller.SetupListOfBackendObjects (gameState.fartClouds);
		MainCameraControls.instance.SetLevelSize ();
		MainCameraControls.instance.LerpCameraToPositionAccesser (new Vector2 (gameState.cameraPositionX, gameState.cameraPositionY), true, 0f);
		GameController.instance.citySignController.SetupFromSaveFile (gameState.cityName, gameState.avatarID);
		wordController.AddMultipleWords (gameState.words);
		GameController.instance.progressionSystem.progressMayor.OpenMayorFromSave ();
		foreach (var noun in gameState.learningPool) {
			wordController.AddNounToLearningPool (noun);
		}
		lettersController.currentAllowedLettersInScene = gameState.allowedSkyLettersAmount;
	}

	public void LoadDefaultGameState () {
		editorController.SetupEditorObjects ();
	}

	public void SelectedCityName () {
	}

	protected bool _pauseGame;
	public bool pauseGame {
		get {
			return _pauseGame;
		}
		set {
			_pauseGame = value;
		}
	}
	/// <summary>
	/// Setting pauseGame directly does not raise pauseEvent. Only this method notifies subscribers,
	/// and only when at least one is attached.
	/// </summary>
	public void PauseGame (bool state) {
		pauseGame = state;
		Debug.Log (String.Format ("pause changed to: {0}", state ? "paused" : "unpaused"));
		if (pauseEvent != null) {
			pauseEvent (state);
		}
	}

	/// <summary>
	/// Gives 25 for English and 28 for Danish. Any other language falls through and gives 0.
	/// </summary>
	public int getNoOfLetters {
		get {
			int tal = 0;
			switch (language) {
			case Languages.English:
				tal = 25;
				break;
			case Languages.Danish:
				tal = 28;
				break;
			}
			return tal;
		}
	}

	public Creature CheckCreatures (Transform transform, ItemDatabase.Noun itemType) {
		// Citizens are checked first. Monsters are checked only when no citizen matches.
		Creature citizen = citizenController.CheckCitizenItemHoverCollision (transform, itemType);
		if (citizen == null) {
			citizen = monsterController.CheckMonsterItemHoverCollision (transform, itemType);
		}
		return citizen;
	}
}
