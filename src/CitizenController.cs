/*
 * Spawns and removes citizen objects, keeps the list of live citizens, and writes each citizen
 * into the save state as a CitizenBackendObject. Items held over a citizen are matched through the
 * shared CreatureController hover check and then offered to the citizen's ReceiveItem. A need
 * system gives a random citizen a wanted item from time to time. It runs as a coroutine started in
 * Start, polls every few seconds, and can be switched off with PauseNeedSystem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The citizen controller script controls the spawning, the the need system and whether citizens can recieve items.
/// </summary>
public class CitizenController :CreatureController {
	/// <summary>
	/// Set by ResetCitizenNeedTimer. NeedSystem does not read it and paces itself with fixed waits.
	/// </summary>
	protected float citizenNeedTimer;//The timer determinds the time between citizens are assigned needs when a need is complete
	
	private bool pauseNeedSystem;//Pauses the Need system
	/// <summary>
	/// The ratio is citizens with a need over every citizen in the list, visible or not. With 10
	/// citizens, 5 with needs gives 0.5 and a new need may be given; 6 gives 0.6 and none is given.
	/// </summary>
	protected float maxCitizenWithNeedPercentage = 0.6f;//The maximum percentage of visible citizens allowed to have needs
	
	protected float citizenNeedTimerMin = 10f;//The time between citizens are assigned need stars, when one citizens have 1 need - I.E. satisfying a need will result in giving a new need to a citizen in this variable's amount of seconds
	/// <summary>
	/// As used in ResetCitizenNeedTimer: with 3 citizens having needs the timer is 10 * 1.5^2 =
	/// 22.5 seconds, and with 0 or 1 it stays at 10.
	/// </summary>
	protected float citizenNeedTimerMulitplier = 1.5f;//The multiplier to wait for a new need when 2+ citizen have needs - I.E. if 2 citizens already have a need, wait citizenNeedTimerMin * (citizenNeedTimerMultiplyer ^ 1 cittizens) seconds before another citizen recieves a need
	
	
	
	protected List<Citizen> _citizenObjectsInScene = new List<Citizen> ();
	public List<Citizen> citizenObjectsInScene {
		get {
			return _citizenObjectsInScene;
		}	
		protected set {
			_citizenObjectsInScene = value;
		}	
	}

	public void Start () {
		StartCoroutine (NeedSystem ());
	}

	public	void Update () {
	}

	/// <summary>
	/// Builds one backend object per input element, in input order, by casting each element to
	/// Citizen.
	/// </summary>
	public List<CitizenBackendObject> ConstructCitizenContorllerBackend<S> (List<S> input) {
		List<CitizenBackendObject> toReturn = new List<CitizenBackendObject> ();
		for (int i = 0; i < input.Count; i++) {
			CitizenBackendObject cco = new CitizenBackendObject (input [i] as Citizen);
			toReturn.Add (cco);
		}
		return toReturn;
	}

	public Citizen GetRandomCitizen () {
		// none in town: TickleMonster checks for null
		if (citizenObjectsInScene.Count == 0) {
			return null;
		}
		// Random.Range with int arguments excludes the upper bound, so the index is always valid
		// for the non-empty list.
		return citizenObjectsInScene[Random.Range (0, this.citizenObjectsInScene.Count)];	
	}

	public Citizen AddNewCitizen (Vector2 worldCord, CitizenDatabase.CitizenType citizenType) {
		if (citizenType == CitizenDatabase.CitizenType.None) {
			return null;
		}
		CitizenData findCitizen = GameController.instance.citizenDatabase.GetCitizen (citizenType);
		return AddNewCitizen (worldCord, findCitizen);
	}

	/// <summary>
	/// Passes the data on unchecked and always saves the new citizen.
	/// </summary>
	public Citizen AddNewCitizen (Vector2 worldCord, CitizenData citizenData) {
		return AddCitizen (worldCord, citizenData, true);
	}

	public Citizen AddBackendCitizen (CitizenBackendObject cbo) {
		return AddBackendCitizen (new Vector2 (cbo.xPosition, cbo.yPosition), cbo.citizenType);
	}

	/// <summary>
	/// Restored citizens are saved again with true, the same as newly spawned ones.
	/// </summary>
	public Citizen AddBackendCitizen (Vector2 worldCord, CitizenDatabase.CitizenType citizenType) {
		CitizenData findCitizen = GameController.instance.citizenDatabase.GetCitizen (citizenType);
		return AddCitizen (worldCord, findCitizen, true);
	}

	public Citizen AddCitizen (Vector2 worldCord, CitizenData citizenData, bool saveOnBackend) {
		// A failed database lookup spawns nothing and returns null.
		if (citizenData == null) {
			return null;
		}
		GameObject citizen = Instantiate (creaturePrefab, worldCord, Quaternion.identity) as GameObject;
		ManageInstantiatedObject (citizen);
		Citizen citizenScript = citizen.GetComponent<Citizen> ();
		// SetupCitizen runs before the backend object is built, so the saved entry reads the
		// citizen's type and identifier after setup.
		citizenScript.SetupCitizen (citizenData);
		citizenScript.AddShadow ();
		citizenObjectsInScene.Add (citizenScript);
		if (saveOnBackend) {
			GameController.instance.stateController.AddObjectToSaveState (new CitizenBackendObject (citizenScript), controllerType);//Add citizen to game state
		}
		return citizenScript;
	}

	public bool CheckCitizenItemCollision (Transform transform, ItemDatabase.Noun itemType) {
		// The first citizen in list order that wants this item and overlaps the transform is
		// chosen. The method returns true only if that citizen also accepts the item.
		Citizen citizen = CheckCreatureItemHoverCollision<Citizen> (transform, itemType, ref _citizenObjectsInScene);
		if (citizen != null) {
			if (citizen.ReceiveItem (itemType)) {
				return true;
			}
		}
		
		return false;
	}

	public Citizen CheckCitizenItemHoverCollision (Transform transform, ItemDatabase.Noun itemType) {
		return CheckCreatureItemHoverCollision<Citizen> (transform, itemType, ref _citizenObjectsInScene);	
	}

	public override void ResetController () {
		// Walks backwards so the loop stays valid if entries leave the list during removal.
		for (int i = citizenObjectsInScene.Count - 1; i >= 0; i--) {
			RemoveCitizenAccesser (citizenObjectsInScene [i]);
		}
	}

	public void RemoveCitizenAccesser (Citizen citizen) {
		// Citizens not in the list are ignored without a warning. The save entry is removed under
		// the fixed citizen state type.
		if (citizenObjectsInScene.Count > 0 && citizenObjectsInScene.Contains (citizen)) {
			GameController.instance.stateController.RemoveObjectFromSaveState (citizen.identifier, StateController.StateControllerType.citizen);
			StartCoroutine (RemoveGameObjectRoutine (citizen.gameObject));
		}
	}

	protected override void CleanupObjectBeforeDestroy (GameObject go) {
		Citizen citizen = go.GetComponent<Citizen> ();
		citizenObjectsInScene.Remove (citizen);
	}

	protected override void CleanupObjectAfterDestroy () {

	}

	/// <summary>
	/// NEED SYSTEM METHODS BELOW
	/// </summary>
	public void PauseNeedSystem (bool state) {
		pauseNeedSystem = state;	
	}

	/// <summary>
	/// Each pass waits one frame, checks unless paused, then waits 3 seconds. A need is tried when
	/// no visible citizen has one. Otherwise it is tried when fewer than 3 have one, more than 120
	/// seconds have passed since the last try, and Random.Range(0, 10) rolls 0, a 1 in 10 chance
	/// per check. The last-try time starts at 0 and is updated even if no citizen got a need.
	/// </summary>
	IEnumerator NeedSystem () {
		float timeOfLastNeedAssign = 0f;	
		while (true) {
			yield return null;
			if (!pauseNeedSystem) {
				int numCitizensWithNeed = GetNumCitizensWithNeed (true);

				if (numCitizensWithNeed == 0 || (numCitizensWithNeed < 3 && Time.time - timeOfLastNeedAssign > 120f && Random.Range (0, 10) == 0)) {
					TryGiveNeedToRandomCitizen ();
					timeOfLastNeedAssign = Time.time;
				}
			}
			yield return new WaitForSeconds (3f);
		}
	}

	protected void TryGiveNeedToRandomCitizen () {
		int numCitizensVisible = citizenObjectsInScene.Count;
		int numCitizensAll = GetNumCitizensWithNeed ();
		List<Citizen> possibleNeedCitizens = new List<Citizen> ();
		
		// An empty list skips everything, which also avoids dividing by zero. Only citizens whose
		// CanGetNeed is true are candidates.
		if (numCitizensVisible > 0 && ((float)numCitizensAll / (float)numCitizensVisible) < maxCitizenWithNeedPercentage) {		
			foreach (Citizen citizen in citizenObjectsInScene) {
				if (citizen.CanGetNeed ()) {
					possibleNeedCitizens.Add (citizen);
				}
			}

			if (possibleNeedCitizens.Count > 0) {
				Citizen selectedCitizen = possibleNeedCitizens [Random.Range (0, possibleNeedCitizens.Count)];
				selectedCitizen.GiveRandomNeed ();
			}
		}
	}

	protected void ResetCitizenNeedTimer () {
		int numCitizensAll = GetNumCitizensWithNeed ();
		// Uses 1.5 raised to (needs − 1), with the exponent clamped at 0, times 10 seconds, and
		// never less than 10 seconds.
		citizenNeedTimer = Mathf.Clamp (Mathf.Pow (citizenNeedTimerMulitplier, Mathf.Clamp (numCitizensAll - 1, 0, int.MaxValue)) * citizenNeedTimerMin, citizenNeedTimerMin, float.MaxValue);
	}

	protected int GetNumCitizensWithNeed (bool onlyVisible) {
		int numCitizensWithNeed = 0;
		foreach (Citizen citizen in citizenObjectsInScene) {
			// A citizen counts as having a need while wantsItemType is anything but none.
			if (citizen.wantsItemType != ItemDatabase.Noun.none) {
				if (onlyVisible) {
					if (citizen.isVisible) {
						numCitizensWithNeed++;
					}
				} else {
					numCitizensWithNeed++;	
				}
			}
		}
		return numCitizensWithNeed;	
	}

	protected int GetNumCitizensWithNeed () {
		return GetNumCitizensWithNeed (false);
	}

	protected override GameObject SetupBackendObject<T> (T backendObject) {
		// Rebuilds one saved citizen and returns its GameObject, or logs an error and returns null
		// when none was spawned.
		CitizenBackendObject cbo = backendObject as CitizenBackendObject;
		Citizen citizen = AddBackendCitizen (cbo);
		if (citizen != null) {
			return citizen.gameObject;
		} else {
			Debug.LogError ("Error when setting up level from gamestate: Could add citizen at: " + cbo.xPosition + ", " + cbo.yPosition);
		}
		return null;
	}
}
