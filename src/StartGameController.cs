/*
 * Moves from the start screen into either a local new or saved game, or a spectator view of
 * supplied state data. Both public entry points stop the start screen's coroutines and run a
 * coroutine with the same pattern: fade the background, wait a second, set GUI visibility and
 * Interactable permissions, unlock the camera, clear the scene, wait again, then load. The private
 * StartGame(string, callback) loads a state through StateController, checks oven production and
 * restarts the save loop. The callback, NormalGameLoaded or SpectatorGameLoaded, applies the state
 * to GameController and fades the background out. Flags on GameController and StateController
 * (isStartScreen, isOnlineSpectator, firstStart, saveKey) steer these steps, and StateController
 * skips saving while spectating.
 */
using System;

using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class StartGameController : MonoBehaviour 
{
	/// <summary>
	/// Raised at the end of SpectatorGame, after the load has been started.
	/// </summary>
	public Action OnSpectatorGameStart;

	public void StartGame(HelperFunctions.SaveKey key)
	{
		// This halts the start screen's intro animation routines before the transition begins.
		GameController.instance.startScreenController.StopAllCoroutines();
		StartCoroutine(NormalGame(key));
	}
	
	public void StartSpectatorGame(string data)
	{
		//reset savekey to not override the local save
		if(GameController.instance.stateController.saveKey != HelperFunctions.SaveKey.NONE)
		{
			ServerCommunication.instance.spectatorInfo.homeKey = GameController.instance.stateController.saveKey;
		}

		GameController.instance.startScreenController.StopAllCoroutines();
		StartCoroutine(SpectatorGame(data));
	}

	IEnumerator SpectatorGame(string data)
	{
		// With NONE, SaveGameState returns early, so the viewed world never overwrites a local
		// save.
		GameController.instance.stateController.saveKey = HelperFunctions.SaveKey.NONE;

		GameController.instance.isStartScreen = false;
		MainGUI.instance.FadeBackgroundIn(1, 10, Color.white);
		GameController.instance.isOnlineSpectator = true;
		yield return new WaitForSeconds(1f);
		
		MainGUI.instance.HideGUI();
		// In spectator mode only the lower and upper GUI areas accept input.
		Interactable.SetAllowedNone();
		Interactable.AddAllowed(Interactable.Position.LowerGUI);
		Interactable.AddAllowed(Interactable.Position.UpperGUI);
		
		MainCameraControls.instance.lockCamera = false;
		
		GameController.instance.ClearEntireScene();
		yield return new WaitForSeconds(1f);

		// The state comes from the supplied data string, not from PlayerPrefs.
		StartGame(data, SpectatorGameLoaded);
		
		if(OnSpectatorGameStart != null)
			OnSpectatorGameStart();
	}


	IEnumerator NormalGame(HelperFunctions.SaveKey key)
	{
		GameController.instance.isOnlineSpectator = false;
		GameController.instance.isStartScreen = false;
		MainGUI.instance.FadeBackgroundIn(1, 10, Color.white);
		GameController.instance.stateController.saveKey = key;
		yield return new WaitForSeconds(1f);
		
		MainGUI.instance.ShowGUI();
		Interactable.SetAllowedAll();
		
		MainCameraControls.instance.lockCamera = false;
		
		GameController.instance.ClearEntireScene();
		yield return new WaitForSeconds(1f);

		// firstStart ends up true only when PlayerPrefs has no entry under this key's save string.
		GameController.instance.firstStart = false;

		//check if we have any saving, false means true :D
		if (!PlayerPrefs.HasKey(HelperFunctions.GetSaveString(key)))
		{
			GameController.instance.firstStart = true;
		}

		Dictionary<string, object> additionalData;

		//show editor and hide sign
		if (GameController.instance.firstStart)
		{
			// Analytics events are sent only outside the Windows and macOS editors.
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor && !GameController.instance.isOnlineSpectator)
			{
				string eventName = "StartedNewGame";
				additionalData = new Dictionary<string, object> ();
				additionalData.Add("IsLite", GameController.isLiteVersion);

				Mixpanel.SendEvent(eventName, additionalData);
			}

			GameController.instance.citySignController.inGameSign.gameObject.SetActive(false);
			
			GameController.instance.editorController.SetupEditorObjects(true);
			GameController.instance.editorController.DestroyEditorObjects();
			
			if(!GameController.instance.skipTutorialOnFirstStart)
			{
				TutorialController.instance.SetupTutorialState();
				// Saving is skipped while the tutorial runs, so its finished event restarts the
				// save loop.
				TutorialController.instance.tutorialFinishedEvent += GameController.instance.stateController.SaveThreadAccesser;
			}

			// A null state makes NormalGameLoaded skip GameController.LoadGameState, leaving the
			// cleared scene for the new game.
			NormalGameLoaded(null);
		}
		else //load normal
		{
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor && !GameController.instance.isOnlineSpectator)
			{
				string eventName = "StartingSavedGame";
				additionalData = new Dictionary<string, object> ();
				additionalData.Add("IsLite", GameController.isLiteVersion);

				Mixpanel.SendEvent(eventName, additionalData);
			}

			StartGame(PlayerPrefs.GetString(HelperFunctions.GetSaveString(key)), NormalGameLoaded);
		}
	}
	
	
	void StartGame(string data, Action<GameState> onLevelLoaded)
	{
		// The sign is shown for every loaded game, including spectated ones; only the new-game
		// branch hides it.
		GameController.instance.citySignController.inGameSign.gameObject.SetActive(true);

		//loads a gamestate from string or from current savekey
		GameController.instance.stateController.LoadGameState(onLevelLoaded, data);
		
		// LoadGameState invokes the callback synchronously, so the state is already applied when
		// oven production is checked and the save loop is restarted.
		GameController.instance.ovenController.CheckOvenProduction(Globals.AreaLevel.area0);

		//save playerprefs now
		GameController.instance.stateController.SaveThreadAccesser();
	}

	void NormalGameLoaded(GameState data)
	{
		if (data != null)
		{
			GameController.instance.LoadGameState(data);
		}

		// XP gain is resumed here; SpectatorGameLoaded pauses it instead.
		GameController.instance.progressionSystem.pauseXp = false;
		GameController.instance.progressionSystem.CheckInitialStartConditions();
		GameController.instance.progressionSystem.SubscribeToEvents();
		
		MainCameraControls.instance.SetIngameCameraSettings();
		
		MainGUI.instance.FadebackgroundOut(1);
		
		if (GameController.instance.firstStart)
		{
			TutorialController.instance.StartFirstStep();
		}
		
		// The start event fires for both new and saved games, after the camera and tutorial setup.
		if (GameController.instance.gameStartEvent != null)
		{
			GameController.instance.gameStartEvent();
		}
	}

	void SpectatorGameLoaded(GameState data)
	{
		// Spectator setup runs first, and the state is applied last, the reverse of
		// NormalGameLoaded's order.
		GameController.instance.pauseGame = false;
		GameController.instance.progressionSystem.pauseXp = true;
		
		MainCameraControls.instance.SetIngameCameraSettings();
		MainGUI.instance.FadebackgroundOut(1);

		SpectatorGUI.instance.gameObject.SetActive(true);

		if(data != null)
			GameController.instance.LoadGameState(data);
	}

}
