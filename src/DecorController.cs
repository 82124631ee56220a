/*
 * Creates, tracks and removes decor in the scene, and mirrors each piece into the save state as a
 * DecorBackendObject. Every AddNewDecor overload and AddDecorFromBackend looks up the DecorData
 * for a decor type where needed, fills in a UTC timestamp and the normal state when none is given,
 * and ends in AddDecor. AddDecor checks the grid tile, instantiates the prefab, sets up the Decor,
 * records it in the save state and appends it to decorInScene. StartConstructing instead spawns a
 * placement ghost. RemoveDecorAccesser tears decor down, while CleanupObjectBeforeDestroy is where
 * the list entry is dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using System.Xml.Serialization;

public class DecorController : ObjectController 
{
	#region Variables

	// PUBLIC VARIABLES
	public GameObject decorGhostPrefab;
	public GameObject decorPrefab;
	public List<Sprite> giftWraps = new List<Sprite>();
	
	// PROTECTED VARIABLES
	protected List<Decor> _decorInScene = new List<Decor>();

	#endregion

	#region Accesser Methods

	public List<Decor> decorInScene {
		get { return _decorInScene; }
		set { _decorInScene = value; }
	}

	#endregion

	#region ObjectController Methods

	/// <summary>
	/// Called with a DecorBackendObject and routed through AddDecorFromBackend. A null result means
	/// AddDecor refused the tile, so an error is logged and null is returned instead of a
	/// GameObject.
	/// </summary>
	protected override GameObject SetupBackendObject<T>(T backendObject)
	{
		DecorBackendObject dbo = backendObject as DecorBackendObject;
		var decor = AddDecorFromBackend(dbo);
		if(decor != null)
		{
			return decor.gameObject;
		}
		else
		{
			Debug.LogError("Error when setting up level from gamestate: Could add decor at: " + dbo.xPosition + ", " + dbo.yPosition);
			return null;
		}
	}
	
		
	#endregion

	#region Methods

	public void StartConstructing(DecorDatabase.DecorType decorType)
	{
		StartConstructing(GameController.instance.decorDatabase.GetDecorData(decorType));
	}

	protected void StartConstructing(DecorData decorData)
	{
		// The ghost appears at the normalized screen point (0.5, 0.4), which is centred
		// horizontally and 40% of the way up the main camera's view, with -1.0 passed as the depth
		// argument.
		Vector3 spawnPos = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f,0.4f), -1.0f, MainCameraControls.instance.camera);
		
		GameObject ghostStructure = Instantiate(decorGhostPrefab, spawnPos, Quaternion.identity) as GameObject;
		var ghostController = ghostStructure.GetComponentInChildren<GhostStructureSpawner>();
		ghostController.SetupGhostStructure<DecorData>(decorData, GhostStructureSpawner.BuildingType.decor);
		// The ghost is set up before it is handed to the building controller as its active ghost
		// structure.
		GameController.instance.buildingController.activeGhostStructure = ghostStructure.GetComponent<GhostStructure>();
	}

	/// <summary>
	/// The shorter overloads fill in defaults: the current time in UTC for the purchase timestamp
	/// and StructureNormal for the state.
	/// </summary>
	public Decor AddNewDecor(Vector2 worldCord, DecorDatabase.DecorType decorType, bool placedByPlayer) 
	{
		return AddNewDecor(worldCord, GameController.instance.decorDatabase.GetDecorData(decorType), placedByPlayer);
	}

	public Decor AddNewDecor(Vector2 worldCord, DecorDatabase.DecorType decorType, Structure.StructureState structureState, bool placedByPlayer) 
	{
		return AddNewDecor(worldCord, GameController.instance.decorDatabase.GetDecorData(decorType), System.DateTime.Now.ToUniversalTime(), structureState, placedByPlayer);
	}

	public Decor AddNewDecor(Vector2 worldCord, DecorDatabase.DecorType decorType, DateTime purchaseTimeStamp, bool placedByPlayer) 
	{
		return AddNewDecor(worldCord, GameController.instance.decorDatabase.GetDecorData(decorType), purchaseTimeStamp, Structure.StructureState.StructureNormal, placedByPlayer);
	}

	public Decor AddNewDecor(Vector2 worldCord, DecorData decorData, bool placedByPlayer) 
	{
		return AddNewDecor(worldCord, decorData, System.DateTime.Now.ToUniversalTime(), Structure.StructureState.StructureNormal, placedByPlayer);
	}

	public Decor AddNewDecor(Vector2 worldCord, DecorData decorData, Structure.StructureState structureState, bool placedByPlayer) 
	{
		return AddNewDecor(worldCord, decorData, System.DateTime.Now.ToUniversalTime(), structureState, placedByPlayer);
	}

	public Decor AddNewDecor(Vector2 worldCord, DecorDatabase.DecorType decorType, DateTime purchaseTimeStamp, Structure.StructureState structureState, bool placedByPlayer) 
	{
		return AddNewDecor(worldCord, GameController.instance.decorDatabase.GetDecorData(decorType), purchaseTimeStamp, structureState, placedByPlayer);
	}

	public Decor AddNewDecor(Vector2 worldCord, DecorData decorData, DateTime purchaseTimeStamp, Structure.StructureState structureState, bool placedByPlayer) 
	{
		return AddDecor(worldCord, decorData, purchaseTimeStamp, true, structureState, placedByPlayer);
	}

	/// <summary>
	/// Rebuilds decor from a saved record, using its x and y as the world coordinate.
	/// </summary>
	public Decor AddDecorFromBackend(DecorBackendObject dbo) 
	{
		return AddDecorFromBackend(new Vector2(dbo.xPosition, dbo.yPosition), dbo.decorType, dbo.purchaseTimeStamp, dbo.structureState, dbo.placedByPlayer);
	}

	public Decor AddDecorFromBackend(Vector2 worldCord, DecorDatabase.DecorType decorType, DateTime purchaseTimeStamp, Structure.StructureState structureState, bool placedByPlayer) 
	{
		// The timestamp is converted to UTC here and again in AddDecor. A value that is already
		// UTC is left unchanged by the second conversion.
		return AddDecor(worldCord, GameController.instance.decorDatabase.GetDecorData(decorType), purchaseTimeStamp.ToUniversalTime(), true, structureState, placedByPlayer);
	}

	public Decor AddDecor(Vector2 worldCord, DecorData decorData, DateTime purchaseTimeStamp, 
	                      bool saveToBackend, Structure.StructureState structureState, bool placedByPlayer) 
	{
		// Returns null for an invalid tile. Nothing is instantiated or saved, and callers must
		// handle the null.
		if(!TheGrid.instance.IsTileValidWorldCords(worldCord))
		{
			return null;
		}

		// Instantiate decor 
		GameObject decor = Instantiate(decorPrefab, new Vector3(worldCord.x, worldCord.y, worldCord.y), Quaternion.identity) as GameObject;
		// The prefab is placed with z equal to world y, so a coordinate of (3, 5) spawns at (3, 5,
		// 5).
		ManageInstantiatedObject(decor);
		Decor newDecor = decor.GetComponent<Decor>();
		newDecor.purchaseTimeStamp = purchaseTimeStamp.ToUniversalTime();
		// These setup calls run before the backend record is built, because the DecorBackendObject
		// constructor reads the decor's state, identifier, timestamp and decorData.
		newDecor.SetupDecor(decorData, placedByPlayer);
		newDecor.StructureBaseSetup();
		newDecor.SetInitialState(structureState);
		
		// Add decor to backend
		if(saveToBackend)
		{
			// Registered under this controller's type; RemoveDecorAccesser later removes it by
			// identifier.
			GameController.instance.stateController.AddObjectToSaveState(new DecorBackendObject(newDecor), controllerType);
		}

		// Add decor to scene
		decorInScene.Add(newDecor);
		
		return newDecor;
	}

	#endregion

	#region Overrides void

	public override void ResetController()
	{
		// Walking from the end keeps the indexes valid if entries leave the list while the loop
		// runs.
		for(int i = decorInScene.Count - 1; i >= 0; i--)
		{
			RemoveDecorAccesser(decorInScene[i]);
		}
	}

	public void RemoveDecorAccesser(Decor decor)
	{
		
		// Only decor this controller added is refunded and torn down; anything else just logs a
		// warning.
		if (decorInScene.Count >= 1 && decorInScene.Contains(decor))
		{
			// Add coins
			if (decor.placedByPlayer && !GameController.instance.interaction.IsEditMode()) {
				// Refunds half the price. With an integer price of 25, this gives 12 coins. No
				// coins are spawned in edit mode or for decor not placed by the player.
				var amount = decor.decorData.price / 2;
				CoinController.instance.SpawnCoins(decor.transform.position, amount);
			}

			// Smoke particle
			Instantiate(NinjaSmokeParticle.prefab, decor.renderer.bounds.center, Quaternion.identity);

			// The save record goes away right away, even though the GameObject is destroyed later
			// by the coroutine.
			GameController.instance.stateController.RemoveObjectFromSaveState(decor.identifier, StateController.StateControllerType.decor);

			// Clean up structure
			decor.CleanUpStructure(); 			// code to take the decor off the map
			StartCoroutine(RemoveGameObjectRoutine(decor.gameObject));
		}
		else
		{
			Debug.LogWarning(string.Format("You're trying to remove decor, which has not been added to the controller. This should not be possible.\n" + 
			                 "Gameobject with name {0} was not initiated correctly", decor.gameObject.name));
		}
	}

	/// <summary>
	/// Picks a random wrap. The int overload of Random.Range excludes its upper bound, so the index
	/// runs from 0 to Count - 1. giftWraps must hold at least one sprite.
	/// </summary>
	public Sprite GetGiftSprite(DecorDatabase.DecorType decorType)
	{
		return giftWraps[UnityEngine.Random.Range(0, giftWraps.Count)];
	}

	protected override void CleanupObjectBeforeDestroy(GameObject go)
	{
		// This is where destroyed decor leaves decorInScene. Objects without a Decor component are
		// ignored.
		var decor = go.GetComponent<Decor>();

		if(decor != null)
		{
			decorInScene.Remove(decor);
		}
	}

	protected override void CleanupObjectAfterDestroy () 
	{
		
	}
	
	#endregion

}

#region Backend Object

/// <summary>
/// Saved form of a decor piece. It adds the decor type and the placedByPlayer flag to the structure
/// fields.
/// </summary>
[System.Serializable]
public class DecorBackendObject : StructureBackendObject 
{
	#region Backend Object Variables

	public DecorDatabase.DecorType decorType;
	public bool placedByPlayer;

	#endregion
	
	#region Constructors
	
	public DecorBackendObject() : base() {}
	
	public DecorBackendObject(DecorDatabase.DecorType decorType, Vector2 position) : this(decorType, position, false) {}

	public DecorBackendObject(DecorDatabase.DecorType decorType, Vector2 position, bool placedByPlayer) : this(decorType, position, placedByPlayer, 0) {}

	/// <summary>
	/// The identifier defaults to 0 and placedByPlayer to false in the shorter overloads.
	/// </summary>
	public DecorBackendObject(DecorDatabase.DecorType decorType, Vector2 position, bool placedByPlayer, Structure.StructureState structureState) : this(decorType, position, placedByPlayer, 0, structureState) {}
	
	public DecorBackendObject(DecorDatabase.DecorType decorType, Vector2 position, int identifier) : this(decorType, position, false, identifier, Structure.StructureState.StructureNormal) {}

	public DecorBackendObject(DecorDatabase.DecorType decorType, Vector2 position, bool placedByPlayer, int identifier) : this(decorType, position, placedByPlayer, identifier, Structure.StructureState.StructureNormal) {}

	/// <summary>
	/// Records created from type and position are stamped with DateTime.Now in local time, unlike
	/// records taken from a live Decor.
	/// </summary>
	public DecorBackendObject(DecorDatabase.DecorType decorType, Vector2 position, bool placedByPlayer, int identifier, Structure.StructureState structureState)
		: base(structureState, position, identifier, DateTime.Now)
	{
		this.decorType = decorType;
		this.placedByPlayer = placedByPlayer;
	}
	
	/// <summary>
	/// Copies a live Decor's state, position, identifier and UTC purchase timestamp, so the decor
	/// must already be fully set up.
	/// </summary>
	public DecorBackendObject(Decor decor) 
			: base(decor.state, decor.transform.position.x, decor.transform.position.y, decor.identifier, decor.purchaseTimeStamp)
	{
		decorType = decor.decorData.decorType;
		placedByPlayer = decor.placedByPlayer;
	}

	/// <summary>
	/// Copy constructor; the base copies the shared structure fields.
	/// </summary>
	public DecorBackendObject(DecorBackendObject db) : base(db) 
	{
		decorType = db.decorType;
		placedByPlayer = db.placedByPlayer;
	}
	
	#endregion
}

#endregion
