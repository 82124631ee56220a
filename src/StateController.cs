/*
 * Holds the current GameState and keeps it in step with the running game, writing it to
 * PlayerPrefs and optionally to the server. It subscribes to XP, coin, letter, word and
 * learning-pool events and copies their values into gameState. Object controllers add, remove and
 * update backend objects through methods that pick the matching list by StateControllerType.
 * Loading accepts a save key, a raw string or a TextAsset, unwraps a legacy wrapper, resets
 * gameState and hands the deserialized state to a callback. Saving serializes gameState under the
 * save key's string, and SaveThreadAccesser (re)starts a loop that saves every
 * saveGamestateInterval seconds.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

public class StateController : Serializer
{
	public enum StateControllerType
	{
		building = 0,
		decor = 1,
		cage = 2,
		fartCage = 3,
		citizen = 20,
		monster = 21,
		road = 60,
		slime = 61,
		letter = 1000,
		item = 1010,
		oven = 1020,
		fartCloud = 2000

	}

	public GameState _gameState;
	/// <summary>
	/// The getter creates an empty GameState on demand. Assigning null leaves _gameState null until
	/// the next get creates a fresh one.
	/// </summary>
	public GameState gameState
	{
		get
		{
			if(_gameState == null)
			{
				_gameState = new GameState();
			}
			return _gameState;
		}
		set
		{
			if(_gameState == null)
			{
				_gameState = new GameState();
			}
			_gameState = value;
		}
	}

	//the save key for the player in playerprefs and on the server
	public HelperFunctions.SaveKey saveKey = HelperFunctions.SaveKey.NONE;

	/// <summary>
	/// The default of 300 seconds means an automatic save every five minutes; it can be changed in
	/// the inspector.
	/// </summary>
	[SerializeField]
	protected float saveGamestateInterval = 300;
	
	#region saving and loading the functions

	public override void Save()
	{
		SaveGameState(true);
	}

	public override void Load()
	{
		// The loaded state is stored only because this callback assigns it; other callers receive
		// it without it being kept here.
		LoadGameState(state => gameState = state);
	}

	public void SetupStateController()
	{
		SubscribeToEvents();
	}

	protected void SubscribeToEvents()
	{
		GameController.instance.progressionSystem.xpChangedEvent += SetGameStateXp;
		CoinController.instance.updatedCoinValue += SetGameStateGold;	
		GameController.instance.lettersController.CurrentAllowedLettersInSceneChangedEvent += SetGameStateCurrentAllowedLettersInScene;
		GameController.instance.wordController.WordsUpdated += SetGameStateUpdateSpelledWord;
		GameController.instance.wordController.LearningPoolUpdated += SetGameStateUpdateLearningPool;
	}
	protected void UnSubscribeToEvents()
	{
		GameController.instance.progressionSystem.xpChangedEvent -= SetGameStateXp;
		CoinController.instance.updatedCoinValue -= SetGameStateGold;	
		GameController.instance.lettersController.CurrentAllowedLettersInSceneChangedEvent -= SetGameStateCurrentAllowedLettersInScene;
		GameController.instance.wordController.WordsUpdated -= SetGameStateUpdateSpelledWord;
		GameController.instance.wordController.LearningPoolUpdated -= SetGameStateUpdateLearningPool;
	}

	protected Coroutine saveThread;
	/// <summary>
	/// Any running loop is stopped first, so at most one save loop exists. Each call saves on the
	/// next frame and restarts the interval timer.
	/// </summary>
	public void SaveThreadAccesser()
	{
		if (saveThread != null)
			StopCoroutine(saveThread);
		saveThread = StartCoroutine(SaveThread());
	}
	
	protected IEnumerator SaveThread()
	{
		while (true)
		{
			yield return null;	//prevent save to trigger before new playerprefs has been loaded
			Debug.Log("savethread save");
			//save gamestate
			SaveGameState(true);

			// While the loop is alive it keeps saving after each interval.
			yield return new WaitForSeconds(saveGamestateInterval);
		}
	}

	//loads a gamestate
	public void LoadGameState(System.Action<GameState> loadStateCallback)
	{
		// This overload reloads from whatever saveKey is currently set.
		LoadGameState(loadStateCallback, saveKey);
	}
	public void LoadGameState(System.Action<GameState> loadStateCallback, HelperFunctions.SaveKey key)
	{
		// saveKey is changed even when no save exists, so later saves go to this key.
		saveKey = key;

		if(PlayerPrefs.HasKey(HelperFunctions.GetSaveString(saveKey)))
		{
			Debug.Log("loading gamestate from playerprefs");
			LoadGameStateCallback(PlayerPrefs.GetString(HelperFunctions.GetSaveString(saveKey)), loadStateCallback);
		}
		else
		{
			// When nothing is found, the callback is never invoked.
			Debug.LogError("No save file found for "+HelperFunctions.GetSaveString(saveKey));
		}
	}

	public void LoadGameState(System.Action<GameState> loadStateCallback, string data)
	{
		LoadGameStateCallback(data, loadStateCallback);
	}

	public void LoadGameState(System.Action<GameState> loadStateCallback, TextAsset savefile)
	{
		LoadGameStateCallback(savefile.text, loadStateCallback);
	}

	protected void LoadGameStateCallback(string s, System.Action<GameState> callback)
	{
		// The string is first parsed as a plain dictionary to detect the legacy wrapper that has
		// both "state" and "id" keys.
		var deserialized = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(s);
		if (deserialized.ContainsKey("state") && deserialized.ContainsKey("id"))
		{
			// In the legacy format the "state" entry holds the serialized GameState string itself.
			s = (string)deserialized["state"];
			Debug.Log("Tried to load legacy style save format, fixed by only returning the save state");
		}
		
		// gameState is reset to empty before the callback. The deserialized state only ends up
		// stored if the callback stores it.
		gameState = new GameState ();
		
		if(callback != null)
			callback(this.DeSerializeObject<GameState>(s));
	}

	//saves the gamestate
	public void SaveGameState(bool saveOnBackend)
	{
		SaveGameState(saveOnBackend, null);
	}
	public void SaveGameState(bool saveOnBackend, System.Action<string> callback)
	{
		// No save happens with the NONE key, on the start screen, or while spectating.
		if(saveKey == HelperFunctions.SaveKey.NONE || GameController.instance.isStartScreen || GameController.instance.isOnlineSpectator)
		{
			Debug.Log("Game not saved: Save key set to NONE, this is most likely because we are viewing an online world");
			return;
		}
		
		// During the tutorial the save is skipped silently, and the callback is not called.
		if(!TutorialController.instance.tutorialRunning)
			StartCoroutine(SaveGameStateRoutine(saveOnBackend, callback));
	}

	protected IEnumerator SaveGameStateRoutine(bool saveOnBackend, System.Action<string> callback)
	{
		// The camera position is written first so that it is included in the serialized data.
		SetGameStateCameraPosition(new Vector2(MainCameraControls.instance.transform.position.x, MainCameraControls.instance.transform.position.y));

		string data = this.SerializeObject<GameState>(gameState);
		
		//save to playerprefs
		PlayerPrefs.SetString(HelperFunctions.GetSaveString(saveKey), data);

		// One frame passes between the local write and the backend upload.
		yield return null;

		//if we are logged in on the portal, save to backend as well
		if(saveOnBackend && ServerCommunication.instance.SocialPlayAllowed())
		{
			// The callback is handed to SaveData and is also invoked with an empty string just
			// below, whichever path is taken.
			ServerCommunication.instance.SaveData((int)saveKey, data, callback);
		}

		if(callback != null)
			callback(string.Empty);
	}

	public void SaveGameCallback(string s)
	{
		Debug.Log(s);
	}

	/// <summary>
	/// key is a raw PlayerPrefs key, not a SaveKey. The method returns 0 when that key is absent.
	/// </summary>
	public int TotalSpelledWordsForSaveKey(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			GameState state = this.DeSerializeObject<GameState>(PlayerPrefs.GetString(key));
			
			GameState gs = new GameState(state);
			int total = 0;
			// The correct-spelling counts of all words are summed. For example, counts of 3 and 5
			// give 8.
			foreach(WordContainer w in gs.words)
			{
				total += w.timesSpelledCorrectly;
			}
			return total;
		}
		return 0;
	}
	#endregion

	#region modify gamestates
	/// <summary>
	/// Only building and decor states are updated; a cage only logs a message.
	/// </summary>
	public void UpdateState(Structure.StructureState structureState, StateControllerType controllerType, int id)
	{
		switch(controllerType)
		{
		case StateControllerType.building:
			UpdateObjectState(structureState, id, ref gameState.buildings);
			break;
		case StateControllerType.cage:
			Debug.Log("implement as StructureBackendObject");
			break;
		case StateControllerType.decor:
			UpdateObjectState(structureState, id, ref gameState.decors);
			break;
		default:
			Debug.Log("not possible to change structure state on this type of object");
			break;
		}
	}

	protected void UpdateObjectState<T>(Structure.StructureState structureState, int identifier, ref List<T> affectedList) where T : StructureBackendObject
	{
		// When several entries share the identifier, only the first one found is updated.
		if(affectedList.Exists(o => o.identifier == identifier))
		{
			affectedList.Find(o => o.identifier == identifier).structureState = structureState;
		}
		else
		{
			Debug.LogWarning(string.Format("trying to update an object, that does not exist on the backend."));
		}
	}

	public void AddObjectToSaveState<T>(T o, StateControllerType controllerType)
	{
		switch(controllerType)
		{
		case StateControllerType.building:
			// o must match the controllerType, because the as cast yields null otherwise.
			AddObjectToSaveState(o as BuildingBackendObject, ref gameState.buildings);
			break;
		case StateControllerType.cage:
			AddObjectToSaveState(o as CageBackendObject, ref gameState.cages);
			break;
		case StateControllerType.decor:
			AddObjectToSaveState(o as DecorBackendObject, ref gameState.decors);
			break;
		case StateControllerType.citizen:
			AddObjectToSaveState(o as CitizenBackendObject, ref gameState.citizen);
			break;
		case StateControllerType.monster:
			AddObjectToSaveState(o as MonsterBackendObject, ref gameState.monsters);
			break;
		case StateControllerType.road:
			AddObjectToSaveState(o as RoadBackendObject, ref gameState.roads);
			break;
		case StateControllerType.slime:
			AddObjectToSaveState(o as ControllerBackendObject, ref gameState.slime);
			break;
		case StateControllerType.fartCloud:
			AddObjectToSaveState(o as ControllerBackendObject, ref gameState.fartClouds);
			break;
		case StateControllerType.fartCage:
			AddObjectToSaveState(o as FartCageBackendObject, ref gameState.fartCages);
			break;
		default:
			Debug.LogWarning("Case not added " + controllerType);
			break;
		}
	}
	
	protected void AddObjectToSaveState<T>(T o, ref List<T> affectedList) where T : ControllerBackendObject
	{
		// Duplicates are detected by identifier; the existing entry is kept unchanged and the new
		// object is dropped.
		if(!affectedList.Exists(p => p.identifier == o.identifier))
		{
			affectedList.Add(o);
		}
		else
		{
			Debug.Log("object is already in list, update values or?");
		}
	}
	
	public void RemoveObjectFromSaveState(int id, StateControllerType controllerType)
	{
		switch(controllerType)
		{
		case StateControllerType.building:
			RemoveObjectFromSaveState(id, ref gameState.buildings);
			break;
		case StateControllerType.cage:
			RemoveObjectFromSaveState(id, ref gameState.cages);
			break;
		case StateControllerType.decor:
			RemoveObjectFromSaveState(id, ref gameState.decors);
			break;
		case StateControllerType.citizen:
			RemoveObjectFromSaveState(id, ref gameState.citizen);
			break;
		case StateControllerType.monster:
			RemoveObjectFromSaveState(id, ref gameState.monsters);
			break;
		case StateControllerType.road:
			RemoveObjectFromSaveState(id, ref gameState.roads);
			break;
		case StateControllerType.slime:
			RemoveObjectFromSaveState(id, ref gameState.slime);
			break;
		case StateControllerType.fartCloud:
			RemoveObjectFromSaveState(id, ref gameState.fartClouds);
			break;
		case StateControllerType.fartCage:
			RemoveObjectFromSaveState(id, ref gameState.fartCages);
			break;
		default:
			Debug.LogWarning("Case not implemented for " + controllerType + " in RemoveObjectFromSaveState");
			break;
		}
	}
	
	protected void RemoveObjectFromSaveState<T>(int id, ref List<T> affectedList) where T : ControllerBackendObject
	{
		// Only the first entry with this identifier is removed.
		T remove = affectedList.Find(p => p.identifier == id);
		
		if(remove != null)
		{
			affectedList.Remove(remove);
		}
		else
		{
			Debug.LogWarning("Trying to remove an object, that does not exist on the backend. Always add instantiated objects on the backend in object controllers");
		}
	}
	#endregion

	#region modify specific parts of the gamestate
	protected void SetGameStateCameraPosition(Vector2 position)
	{
		gameState.cameraPositionX = position.x;
		gameState.cameraPositionY = position.y;
	}
	
	protected void SetGameStateXp(float xp)
	{
		gameState.xp = xp;
	}
	
	protected void SetGameStateGold(int gold)
	{
		gameState.totalGold = gold;
	}

	public void SetGameStateCityInfo(string cityname, int avatarID)
	{
		gameState.cityName = cityname;
		gameState.avatarID = avatarID;
	}

	public void SetGameStateCurrentAllowedLettersInScene(int amount)
	{
		// The stored value is read from lettersController rather than taken from amount.
		gameState.allowedSkyLettersAmount = GameController.instance.lettersController.currentAllowedLettersInScene;
		Debug.Log("Changing allowed letters in gamestate to " + gameState.allowedSkyLettersAmount);
	}

	protected void SetGameStateUpdateSpelledWord(WordContainer word)
	{
		// Entries are matched on the pair of itemType and verbType. A match has its counts copied;
		// otherwise the incoming object itself is added.
		WordContainer existing = gameState.words.Find(w => w.itemType == word.itemType && w.verbType == word.verbType);
		
		if (existing != null)
		{
			existing.timesSpelledCorrectly = word.timesSpelledCorrectly;
			existing.timesSpelledIncorrectly = word.timesSpelledIncorrectly;
		}
		else
		{
			gameState.words.Add(word);
		}
	}

	void SetGameStateUpdateLearningPool()
	{
		// The pool is copied into a new list, so the saved pool changes only when this event fires
		// again.
		gameState.learningPool = new List<ItemDatabase.Noun>(GameController.instance.wordController.learningPool);
	}

	#endregion
}
