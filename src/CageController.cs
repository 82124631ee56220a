/*
 * Spawns and removes cages that each hold one citizen, keeps a list of the live cages, and mirrors
 * each cage into the save state as a CageBackendObject. New cages and cages restored from a save
 * both end in AddCage, which picks a prefab by position, sets the cage up with its CitizenData and
 * registers it. Removing a cage drops its save entry, runs the cage's Cleanup and starts the base
 * removal routine. In CleanupObjectBeforeDestroy the cage leaves the list and its citizen is
 * spawned just below it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CageController : ObjectController {
	public GameObject cagePrefab;
	public GameObject slimeCagePrefab;
	protected List<Cage> _cagesInScene = new List<Cage> ();
	public List<Cage> cagesInScene {
		get {
			return _cagesInScene;
		}	
		set {
			_cagesInScene = value;
		}	
	}

	/// <summary>
	/// Rebuilds one saved cage and returns its GameObject, or logs an error and returns null when
	/// AddCageFromBackend gives no cage.
	/// </summary>
	protected override GameObject SetupBackendObject<T> (T backendObject) {
		CageBackendObject cbo = backendObject as CageBackendObject;
		Cage cage = AddCageFromBackend (cbo);
		if (cage != null) {
			return cage.gameObject;
		} else {
			Debug.LogError ("Error when setting up level from gamestate: Could add cage at: " + cbo.xPosition + ", " + cbo.yPosition);
		}
		return null;
	}

	public Cage AddNewCage (Vector2 worldCord, CitizenDatabase.CitizenType citizenType) {
		// CitizenType.None is rejected with a warning before any data lookup, so no empty cage is
		// spawned this way.
		if (citizenType == CitizenDatabase.CitizenType.None) {
			Debug.LogWarning ("Cannot spawn a cage with the citizentype None");
			return null;
		}
		CitizenData citizenData = GameController.instance.citizenDatabase.GetCitizen (citizenType);
		return AddCage (worldCord, citizenData, true);
	}

	public Cage AddCageFromBackend (CageBackendObject cbo) {
		return AddCageFromBackend (new Vector2 (cbo.xPosition, cbo.yPosition), cbo.citizenType);
	}

	/// <summary>
	/// Unlike AddNewCage this overload has no None check, and it also passes true, so a restored
	/// cage is added to the save state the same way a new one is.
	/// </summary>
	public Cage AddCageFromBackend (Vector2 position, CitizenDatabase.CitizenType citizenType) {
		CitizenData citizenData = GameController.instance.citizenDatabase.GetCitizen (citizenType);
		return AddCage (position, citizenData, true);
	}

	public Cage AddCage (Vector2 worldCord, CitizenData citizenData, bool shouldAddToBackend) {
		GameObject newObject = null;
		// The prefab is chosen by world x alone: x = 9.5 gives a slime cage, while x = 10 or more
		// gives a plain cage.
		if (worldCord.x < 10f) {
			newObject = Instantiate (slimeCagePrefab, worldCord, Quaternion.identity) as GameObject;
		} else {
			newObject = Instantiate (cagePrefab, worldCord, Quaternion.identity) as GameObject;
		}
		ManageInstantiatedObject (newObject);
		Cage cage = newObject.GetComponent<Cage> ();
		cage.SetupCage (citizenData);

		// RemoveCageAccesser only accepts cages found in this list.
		cagesInScene.Add (cage);
		if (shouldAddToBackend) {
			// The backend object is built from the finished cage, so it stores the cage's
			// position, identifier and citizen type after SetupCage.
			GameController.instance.stateController.AddObjectToSaveState (new CageBackendObject (cage), controllerType);
		}
		return cage;
	}

	public override void ResetController () {
		// Iterates over a copy, so the loop is unaffected if cagesInScene changes while cages are
		// removed.
		foreach (var cage in cagesInScene.ToArray()) {
			RemoveCageAccesser (cage);
		}
	}

	public void RemoveCageAccesser (GameObject cage) {
		RemoveCageAccesser (cage.GetComponent<Cage> ());
	}

	public void RemoveCageAccesser (Cage cage) {
		// Cages not registered here only produce a warning. For registered ones the save entry is
		// dropped before the object is scheduled for removal.
		if (cagesInScene.Count >= 1 && cagesInScene.Contains (cage)) {
			GameController.instance.stateController.RemoveObjectFromSaveState (cage.identifier, controllerType);
			cage.Cleanup ();
			StartCoroutine (RemoveGameObjectRoutine (cage.gameObject));
		} else {
			Debug.LogWarning (string.Format ("Something went wrong trying to remove a cage. It was not added to the scene using the cagecontroller.\nGameObject name is: {0}", cage.gameObject.name));
		}
	}

	protected override void CleanupObjectBeforeDestroy (GameObject go) {
		Cage cage = go.GetComponent<Cage> ();
		if (cage == null) {
			return;
		}
		// The freed citizen is spawned one unit below the cage. AddNewCitizen saves it, so opening
		// a cage swaps a cage entry in the save state for a citizen entry.
		cagesInScene.Remove (cage);

		Citizen citizen = GameController.instance.citizenController.AddNewCitizen (go.transform.position - new Vector3 (0, 1f, 0), cage.citizenInCageData);
		if (citizen != null) {
			citizen.HappyAnimationAccesser ();
		}
	}

	protected override void CleanupObjectAfterDestroy () {

	}
}
