/*
 * Places, tracks and removes roads on the grid. StartConstructing spawns a ghost for placement.
 * AddRoad, which every add path reaches, checks the tile, instantiates the road, links it to its
 * GridTile, stores it in roadsInScene and adds a RoadBackendObject to the save state. Removal
 * drops the save-state record and hands the object to the base class coroutine, and the
 * after-destroy override recalculates every remaining road's shape so that neighbours of a removed
 * road update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoadController : ConnectController
{
  #region Variables

  public GameObject roadGhostPrefab;
  
  public List<Road> roadsInScene = new List<Road>();

  #endregion
  
  public void StartConstructing(RoadDatabase.RoadType roadType)
  {
    StartConstructing(GameController.instance.roadDatabase.GetRoadData(roadType));
  }
  
  
  void StartConstructing(RoadData roadData)
  {
    // The ghost appears at a fixed normalized screen point, converted to world space with the main
    // camera, not at any chosen tile.
    Vector3 spawnPosition = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.4f), -1, MainCameraControls.instance.camera); 
    GameObject go = Instantiate(roadGhostPrefab, spawnPosition, Quaternion.identity) as GameObject;
    go.GetComponentInChildren<GhostStructureSpawner>().SetupGhostStructure(roadData, GhostStructureSpawner.BuildingType.road);
  }

  protected override GameObject SetupBackendObject<T>(T backendObject)
  {
    RoadBackendObject rbo = backendObject as RoadBackendObject;

    Road road = AddRoadFromBackend(rbo);

    if (road != null)
    {
      return road.gameObject;
    }

    Debug.LogError("Error when setting up level from gamestate: Could add road at: " + rbo.xPosition + ", " + rbo.yPosition);
    return null;
  }

  #region Roads

  #region Add Road

  #region Accessers
  public Road AddRoadFromBackend(RoadBackendObject cbo)
  {
    // Picks the RoadData whose roadType matches the saved one; when none matches, a null RoadData
    // is passed on.
    return AddRoadFromBackend(new Vector2(cbo.xPosition, cbo.yPosition), GameController.instance.roadDatabase.roads.Find(r => r.roadType == cbo.roadType));
  }

  public Road AddRoadFromBackend(Vector2 position, RoadData roadData)
  {
    return AddRoad(position, roadData);
  }

  public Road AddRoad(Vector2 worldCord, RoadData roadData)
  {
    return AddRoad(worldCord, roadData, false);
  }
  #endregion
  
  public Road AddRoad(Vector2 worldCord, RoadData roadData, bool animate)
  {
    // Logs and returns null, creating nothing, when TheGrid refuses the tile.
    if (!TheGrid.instance.CanPlaceStructureOnTileWorldCords(worldCord, true))
    {
      Debug.Log("Cannot place road at " + worldCord);
      return null;
    }
    
    GameObject newObject = Instantiate(structurePrefab, worldCord, Quaternion.identity) as GameObject;
    ManageInstantiatedObject(newObject);
    
    Road road = newObject.GetComponent<Road>();
    road.StructureBaseSetup();
    road.SetTiles();

    // Setup sprite
    GridTile gridTile = TheGrid.instance.GetTileAtWorldPosition(worldCord);
    // The tile's connectStructure is set before SetupRoadData and SetupStructure, both of which
    // receive this tile.
    gridTile.connectStructure = road;
    
    road.SetupRoadData(roadData, gridTile, animate);

    // Add to list
    roadsInScene.Add(road);
    
    road.SetupStructure(gridTile);
    
    // Every added road, including one rebuilt from saved state, gets a new save-state record whose
    // identifier is objectCounter as read after ManageInstantiatedObject. Unlike AddBuilding, no
    // SaveGameState call follows.
    GameController.instance.stateController.AddObjectToSaveState(new RoadBackendObject(road.roadData.roadType, road.scenePosition, objectCounter), StateController.StateControllerType.road);

    return road;
  }
  #endregion Add Road

  public Road GetRoadFromWorldCords(Vector2 worldCord)
  {
    // Uses Unity's Vector2 ==, which also matches approximately equal coordinates, and returns the
    // first match or null.
    return roadsInScene.Find(r => r.worldCord == worldCord);
  }

  protected override void UpdateConnectedSprite()
  {
    for (int i = 0; i < roadsInScene.Count; i++)
    {
      roadsInScene[i].CalculateShape();
    }
  }

  #region Remove Roads
  public override void ResetController()
  {
    // Iterates backwards so the remaining indices stay valid if entries leave the list during the
    // loop.
    for (int i = roadsInScene.Count - 1; i >= 0; i--)
    {
      RemoveRoadAccesser(roadsInScene[i]);
    }
  }

  public void RemoveRoadAccesser(Road road)
  {
    // An unregistered road only produces a warning. A registered road loses its save-state record
    // before its GameObject goes to the removal coroutine.
    if (roadsInScene.Count >= 1 && roadsInScene.Contains(road)) 
    {
      GameController.instance.stateController.RemoveObjectFromSaveState(road.identifier, controllerType);

      StartCoroutine(RemoveGameObjectRoutine(road.gameObject));
    } else
    {
      Debug.LogWarning(string.Format(
        "You're trying to remove road, which has not been added to the controller. This should not be possible." +
        "\nGameobject with name {0} was not initiated correctly", road.gameObject.name));
    }
  }
    
  protected override void CleanupObjectBeforeDestroy(GameObject go)
  {
    Road road = go.GetComponent<Road>();

    // A GameObject without a Road component is skipped, and the list is left untouched.
    if (road != null)
    {
      road.CleanUpStructure();
      roadsInScene.Remove(road);
    }
  }

  protected override void CleanupObjectAfterDestroy()
  {
    // Recalculates the shape of each remaining road.
    UpdateConnectedSprite();
  }
  #endregion
  #endregion
}

[System.Serializable]
public class RoadBackendObject : StructureBackendObject
{
  public RoadDatabase.RoadType roadType;

  #region Constructors
  public RoadBackendObject()
  {
  }

  public RoadBackendObject(RoadDatabase.RoadType roadType, Vector2 position) : this(roadType, position, 0)
  {
  }
  
  public RoadBackendObject(RoadDatabase.RoadType roadType, Vector2 position, Structure.StructureState structureState) : this(roadType, position, 0, structureState)
  {
  }

  public RoadBackendObject(RoadDatabase.RoadType roadType, Vector2 position, int identifier) : this(roadType, position, identifier, Structure.StructureState.StructureNormal)
  {
  }

  /// <summary>
  /// Stamps DateTime.Now in local time; the shorter constructors default identifier to 0 and state
  /// to StructureNormal.
  /// </summary>
  public RoadBackendObject(RoadDatabase.RoadType roadType, Vector2 position, int identifier, Structure.StructureState structureState) : base(structureState, position, identifier, DateTime.Now)
  {
    this.roadType = roadType;
  }

  /// <summary>
  /// Copies a live road's x and y (z is dropped), its state, identifier, purchase time and road
  /// type.
  /// </summary>
  public RoadBackendObject(Road road) : base(road.state, road.transform.position.x, road.transform.position.y, road.identifier, road.purchaseTimeStamp)
  {
    this.roadType = road.roadData.roadType;
  }

  public RoadBackendObject(RoadBackendObject db) : base(db)
  {
    this.roadType = db.roadType;
  }
  #endregion
}
