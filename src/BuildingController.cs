/*
 * Manages the buildings placed in the scene. Every add path ends in AddBuilding, which checks the
 * tile, instantiates structurePrefab, configures the Building, stores it in buildingsInScene and,
 * when asked, adds a record to the save state, then saves the game unless on the start screen.
 * Removal drops the save-state record and hands the GameObject to the base class's
 * RemoveGameObjectRoutine, and the CleanupObjectBeforeDestroy override takes the building out of
 * the list. Lookups search buildingsInScene and fall back to a random building, and
 * BuildingBackendObject is the serializable record used to save and rebuild a building.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingController : StructureController
{
  #region Variables

  protected GhostStructure _activeGhostStructure;
  
  public GameObject bluePrintPrefab;
  /// <summary>
  /// Every building added and not yet cleaned up, in insertion order; the Find-based lookups,
  /// GetRandomStructure and ResetController all read this list.
  /// </summary>
  protected List<Building> _buildingsInScene = new List<Building>();

  public List<Building> buildingsInScene {
    get { return _buildingsInScene; }
    protected set { _buildingsInScene = value; }
  }

  public GhostStructure activeGhostStructure {
    get { return _activeGhostStructure; }
    set { _activeGhostStructure = value; }
  }

  #endregion
  
  /// <summary>
  /// Rebuilds one saved building; the cast yields null for any other record type. Returns the
  /// building's GameObject, or logs an error and returns null when AddBuilding rejects the tile.
  /// </summary>
  protected override GameObject SetupBackendObject<T>(T backendObject)
  {
    BuildingBackendObject bbo = backendObject as BuildingBackendObject;

    Building building = AddBuildingFromBackend(bbo);

    if (building != null)
    {
      return building.gameObject;
    }

    Debug.LogError("Error when setting up level from gamestate: Could add building at: " + bbo.xPosition + ", " + bbo.yPosition);
    return null;
  }

  #region Buildings

  /// <summary>
  /// Spawns the blueprint half a unit below spawnPosition, has its child GhostStructureSpawner
  /// configure it, and replaces any earlier activeGhostStructure with the one on the new root
  /// object.
  /// </summary>
  public void NewGhostStructure<T>(T buildingData, GhostStructureSpawner.BuildingType buildingType, Vector3 spawnPosition) where T : BuildingData
  {
    Debug.Log("New ghost structure!");
    GameObject go = Instantiate(bluePrintPrefab, spawnPosition - new Vector3(0, 0.5f, 0), Quaternion.identity) as GameObject;
    go.GetComponentInChildren<GhostStructureSpawner>().SetupGhostStructure(buildingData, buildingType);
    activeGhostStructure = go.GetComponent<GhostStructure>();
  }
  
  #region Add Building

  #region Accessers
  /// <summary>
  /// These overloads only fill in defaults and all reach AddBuilding with saveToBackend true: a
  /// missing timestamp becomes the current UTC time, a missing state becomes StructureNormal, and a
  /// StructureType is resolved through structureDatabase.GetStructure.
  /// </summary>
  public Building AddNewBuilding(Vector2 worldCord, StructureDatabase.StructureType structureType)
  {
    return AddNewBuilding(worldCord, GameController.instance.structureDatabase.GetStructure(structureType));
  }

  public Building AddNewBuilding(Vector2 worldCord, StructureDatabase.StructureType structureType, Structure.StructureState structureState)
  {
    return AddNewBuilding(worldCord, GameController.instance.structureDatabase.GetStructure(structureType), DateTime.Now.ToUniversalTime(), structureState);
  }

  public Building AddNewBuilding(Vector2 worldCord, StructureDatabase.StructureType structureType, DateTime purchaseTimeStamp)
  {
    return AddNewBuilding(worldCord, GameController.instance.structureDatabase.GetStructure(structureType), purchaseTimeStamp, Structure.StructureState.StructureNormal);
  }
  
  public Building AddNewBuilding(Vector2 worldCord, StructureData structureData)
  {
    return AddNewBuilding(worldCord, structureData, DateTime.Now.ToUniversalTime(), Structure.StructureState.StructureNormal);
  }

  public Building AddNewBuilding(Vector2 worldCord, StructureData structureData, Structure.StructureState structureState)
  {
    return AddNewBuilding(worldCord, structureData, DateTime.Now.ToUniversalTime(), structureState);
  }

  public Building AddNewBuilding(Vector2 worldCord, StructureDatabase.StructureType structureType, DateTime purchaseTimeStamp, Structure.StructureState structureState)
  {
    return AddNewBuilding(worldCord, GameController.instance.structureDatabase.GetStructure(structureType), purchaseTimeStamp, structureState);
  }

  public Building AddNewBuilding(Vector2 worldCord, StructureData structureData, DateTime purchaseTimeStamp, Structure.StructureState structureState)
  {
    return AddBuilding(worldCord, structureData, purchaseTimeStamp, true, structureState);
  }
  
  public Building AddBuildingFromBackend(BuildingBackendObject bbo)
  {
    return AddBuildingFromBackend(new Vector2(bbo.xPosition, bbo.yPosition), bbo.structureType, bbo.purchaseTimeStamp, bbo.structureState);
  }

  public Building AddBuildingFromBackend(Vector2 worldCord, StructureDatabase.StructureType structureType, DateTime purchaseTimeStamp, Structure.StructureState structureState)
  {
    // Loaded buildings pass saveToBackend true as well. The saved timestamp is converted to UTC
    // here and again in AddBuilding; a DateTime already of kind Utc comes back unchanged.
    return AddBuilding(worldCord, GameController.instance.structureDatabase.GetStructure(structureType), purchaseTimeStamp.ToUniversalTime(), true, structureState);
  }
  #endregion

  /// <summary>
  /// Returns null and creates nothing when the tile at worldCord is invalid; otherwise returns the
  /// new Building, already in buildingsInScene.
  /// </summary>
  public Building AddBuilding(Vector2 worldCord, StructureData structureData, DateTime purchaseTimeStamp, bool saveToBackend, Structure.StructureState structureState)
  {
    if (!TheGrid.instance.IsTileValidWorldCords(worldCord))
    {
      return null;
    }

    GameObject newObject = Instantiate(structurePrefab, worldCord, Quaternion.identity) as GameObject;
    ManageInstantiatedObject(newObject);

    Building building = newObject.GetComponent<Building>();
    // Kept in UTC, so a local 14:00 at UTC+2 is stored as 12:00 UTC.
    building.purchaseTimeStamp = purchaseTimeStamp.ToUniversalTime();

    // Data, base setup and initial state come before the save-state record because
    // BuildingBackendObject(building) reads structureData.structureType, state, identifier and
    // purchaseTimeStamp from the building.
    building.SetupBuilding(structureData);
    building.StructureBaseSetup();
    building.SetInitialState(structureState);

    if (saveToBackend)
    {
      // Add new building to save state
      GameController.instance.stateController.AddObjectToSaveState(new BuildingBackendObject(building), controllerType);
    }

    buildingsInScene.Add(building);

    // Outside the start screen each added building triggers its own SaveGameState(false), so
    // adding five buildings saves five times.
    if (!GameController.instance.isStartScreen)
    {
      GameController.instance.stateController.SaveGameState(false);
    }
    
    return building;
  }
  #endregion Add Building

  #region Remove Building

  public override void ResetController()
  {
    // Walks from the end so the remaining indices stay valid if entries leave the list during the
    // loop.
    for (int i = buildingsInScene.Count - 1; i >= 0; i--)
    {
      RemoveBuildingAccesser(buildingsInScene[i]);
    }
  }
  
  public void RemoveBuildingAccesser(Building building)
  {
    // A building not in the list is ignored without any log. For a listed one the save-state
    // record goes first, then the GameObject is passed to the base class coroutine, so the object
    // may still exist when this method returns.
    if (buildingsInScene.Count > 0 && buildingsInScene.Contains(building))
    {
      // Remove building from save state
      GameController.instance.stateController.RemoveObjectFromSaveState(building.identifier, StateController.StateControllerType.building);

      StartCoroutine(RemoveGameObjectRoutine(building.gameObject));
    }
  }
  
  protected override void CleanupObjectBeforeDestroy(GameObject go)
  {
    Building building = go.GetComponent<Building>();

    building.CleanUpStructure();

    buildingsInScene.Remove(building);
  }

  protected override void CleanupObjectAfterDestroy() {}

  #endregion
  #endregion

  #region Get Buildings

  public Building GetRandomStructure()
  {
    if (buildingsInScene.Count >= 1)
    {
      // The int overload of Random.Range excludes the upper bound, so with 3 buildings the index
      // is 0, 1 or 2.
      return buildingsInScene[UnityEngine.Random.Range(0, buildingsInScene.Count)];
    }

    return null;
  }
  
  public List<Building> GetAllBuildingsInGame()
  {
    // Returns the controller's own list rather than a copy, so a caller adding or removing entries
    // changes buildingsInScene.
    return buildingsInScene;
  }

  public bool IsBuildingInScene(StructureDatabase.StructureType structureType)
  {
    return buildingsInScene.Find(b => b.structureData.structureType == structureType) == null ? false : true;
  }

  #endregion
  
  #region Backend Logic
  public Building GetBuildingFromItemType(ItemDatabase.Noun itemType)
  {
    // Takes the first building, in insertion order, whose data lists the item; with no match it
    // falls back to a random building, so the result is null only when the scene has no buildings.
    Building building = buildingsInScene.Find(o => o.structureData.itemTypes.Contains(itemType));

    if (building == null)
    {
      building = GetRandomStructure();
    }

    return building;
  }

  public Building GetBuildingFromCitizenType(CitizenDatabase.CitizenType citizenType)
  {
    Building building = buildingsInScene.Find(o => o.structureData.citizenType.Contains(citizenType));

    if (building == null)
    {
      building = GetRandomStructure();
    }

    return building;
  }

  public List<BuildingBackendObject> GetBuildingsForBackend()
  {
    // One record per building, in list order, taken from each building's current transform and
    // state.
    return ConstructBuildingControllerBackend<Building>(buildingsInScene);
  }

  protected List<BuildingBackendObject> ConstructBuildingControllerBackend<S>(List<S> input)
  {
    List<BuildingBackendObject> list = new List<BuildingBackendObject>();

    for (int i = 0; i < input.Count; i++)
    {
      BuildingBackendObject backendObject = new BuildingBackendObject(input[i] as Building);
      list.Add(backendObject);
    }

    return list;
  }
  #endregion

  #region Available Items Functions

  /// <summary>
  /// Checks each building in game and returns list of its items that are unlocked and whose required letters have been unlocked
  /// </summary>
  public List<ItemDatabase.Noun> GetAvailableItems()
  {
    List<ItemDatabase.Noun> availibleItems = new List<ItemDatabase.Noun>();

    // Add all items from matching buildings in scene
    for (int i = 0; i < buildingsInScene.Count; i++)
    {
      List<ItemDatabase.Noun> items = new List<ItemDatabase.Noun>(buildingsInScene[i].structureData.itemTypes);

      if (items != null && items.Count >= 1)
      {
        for (int j = 0; j < items.Count; j++)
        {
          ItemData actualItem = GameController.instance.itemDatabase.GetItem(items[j]);

          if (actualItem != null)
          {
            if (actualItem.unlocked)
            {
              // An item is kept only when its ItemData exists, is unlocked and letterDatabase
              // accepts the characters of its enum name. Nothing removes duplicates, so an item
              // listed by two buildings appears twice.
              if (GameController.instance.letterDatabase.DoesWordContainUnlockedLetters(HelperFunctions.ConvertStringToCharTypes(items[j].ToString())))
              {
                availibleItems.Add(items[j]);
              }
            }
          }
        }
      }
    }

    return availibleItems;
  }
  #endregion
}

[Serializable]
public class BuildingBackendObject : StructureBackendObject
{
  public StructureDatabase.StructureType structureType;

  #region Constructors

  public BuildingBackendObject()
  {
  }

  /// <summary>
  /// The position-only constructors default identifier to 0 and state to StructureNormal, and all
  /// of them stamp DateTime.Now in local time, whereas AddBuilding stores UTC.
  /// </summary>
  public BuildingBackendObject(StructureDatabase.StructureType structureType, Vector2 position) : this(structureType, position, 0)
  {
  }
  
  public BuildingBackendObject(StructureDatabase.StructureType structureType, Vector2 position, Structure.StructureState state) : this(structureType, position, 0, state)
  {
  }

  public BuildingBackendObject(StructureDatabase.StructureType structureType, Vector2 position, int identifier) : this(structureType, position, identifier, Structure.StructureState.StructureNormal)
  {
  }
  
  public BuildingBackendObject(StructureDatabase.StructureType structureType, Vector2 position, int identifier, Structure.StructureState state) : base(state, position, identifier, DateTime.Now)
  {
    this.structureType = structureType;
  }

  public BuildingBackendObject(BuildingBackendObject bb) : base(bb)
  {
    this.structureType = bb.structureType;
  }

  /// <summary>
  /// Copies a live building: x and y from its transform (z is dropped), its state, identifier,
  /// purchase time and structure type.
  /// </summary>
  public BuildingBackendObject(Building building) : base(building.state, building.transform.position.x, building.transform.position.y, building.identifier, building.purchaseTimeStamp)
  {
    this.structureType = building.structureData.structureType;
  }

  #endregion
}
