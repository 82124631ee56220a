/*
 * Places slime on free grid tiles and removes it one piece at a time when the player clicks.
 * AddSlime registers each slime in slimeInScene, links it to its GridTile, subscribes ClickedSlime
 * to its click event and adds a position record to the save state. A click gathers the clicked
 * slime's connected group and removes the member with the fewest connections. The cleanup
 * overrides undo that registration and then recalculate the shape of every remaining slime.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SlimeController : ConnectController
{
  #region Variables
  protected List<Slime> slimeInScene = new List<Slime>();
  #endregion
  protected override GameObject SetupBackendObject<T>(T backendObject)
  {
    // Saved slime uses plain ControllerBackendObject records that hold only a position.
    ControllerBackendObject cbo = backendObject as ControllerBackendObject;

    Slime slime = AddSlimeFromBackend(cbo);

    if (slime != null)
    {
      return slime.gameObject;
    }

    Debug.LogError("Error when setting up level from gamestate: Could add slime at: " + cbo.xPosition + ", " + cbo.yPosition);
    return null;
  }

  #region Slime
  public Slime AddNewSlime(Vector2 worldCord)
  {
    return AddSlime(worldCord, true);
  }

  public Slime AddSlimeFromBackend(ControllerBackendObject cbo)
  {
    return AddSlimeFromBackend(new Vector2(cbo.xPosition, cbo.yPosition));
  }

  public Slime AddSlimeFromBackend(Vector2 position)
  {
    // Loading also passes true, so rebuilt slime is written to the save state the same way as new
    // slime.
    return AddSlime(position, true);
  }

  public Slime AddSlime(Vector2 worldCord, bool shouldAddToBackend)
  {
    // Rejects invalid tiles and any tile whose isFree is not IsFree; in both cases nothing is
    // created and null is returned.
    if (!TheGrid.instance.IsTileValidWorldCords(worldCord) || TheGrid.instance.GetTileAtWorldPosition(worldCord).isFree != GridTile.BlockedType.IsFree)
    {
      return null;
    }

    // on the tile's centre, where loading looks it up
    GridTile gridTile = TheGrid.instance.GetTileAtWorldPosition(worldCord);
    GameObject newObject = Instantiate(structurePrefab, (Vector2)gridTile.transform.position, Quaternion.identity) as GameObject;
    ManageInstantiatedObject(newObject);

    Slime slime = newObject.GetComponent<Slime>();
    slime.StructureBaseSetup();
    slime.SetTiles();
    
    gridTile.connectStructure = slime;
    
    slimeInScene.Add(slime);
    slime.SetupStructure(gridTile);
    // The matching unsubscribe happens in CleanupObjectBeforeDestroy.
    slime.ClickedSlimeEvent += ClickedSlime;

    if (shouldAddToBackend)
    {
      // Add new slime to save state
      GameController.instance.stateController.AddObjectToSaveState(new ControllerBackendObject(slime.transform.position, this.objectCounter), StateController.StateControllerType.slime);      
    }
    
    return slime;
  }

  #region Remove Slime
  public override void ResetController()
  {
    for (int i = slimeInScene.Count - 1; i >= 0; i--)
    {
      RemoveSlimeAccesser(slimeInScene[i]);
    }
  }

  #endregion

  public Slime GetSlimeFromWorldCords(Vector2 worldCord)
  {
    return slimeInScene.Find(s => s.worldCord == worldCord);
  }

  protected override void UpdateConnectedSprite()
  {
    for (int i = 0; i < slimeInScene.Count; i++)
    {
      slimeInScene[i].CalculateShape();
    }
  }

  protected void SetupSlime()
  {
    SetupTiles(slimeInScene);
  }

  public void ClickedSlime(Slime slime)
  {
    List<Slime> slimeInGroup = CheckConnectedSlime(slime);

    // Sorts by numberOfConnections, highest first, so the last entry has the fewest;
    // OrderByDescending is stable, so ties keep search order. With counts 2, 1, 3 the order
    // becomes 3, 2, 1 and the slime with 1 is removed. The group always contains the clicked
    // slime, so the index is never negative.
    slimeInGroup = slimeInGroup.OrderByDescending(s => s.numberOfConnections).ToList();

    RemoveSlimeAccesser(slimeInGroup[slimeInGroup.Count - 1]);
  }

  public void RemoveSlimeAccesser(Slime slime)
  {
    if (slimeInScene.Count >= 1 && slimeInScene.Contains(slime))
    {
      GameController.instance.stateController.RemoveObjectFromSaveState(slime.identifier, controllerType);
      StartCoroutine(RemoveGameObjectRoutine(slime.gameObject));
    } else
    {
      Debug.LogWarning(string.Format(
        "You're trying to remove slime, which has not been added to the controller. This should not be possible." +
       "\nGameobject with name {0} was not initiated correctly", slime.gameObject.name));
    }
  }

  protected override void CleanupObjectBeforeDestroy(GameObject go)
  {
    Slime slimeToRemove = go.GetComponent<Slime>();

    if (slimeToRemove != null)
    {
      // Detaches the slime from its connections, removes it from the list, drops the click
      // subscription, and only then runs CleanUpStructure.
      slimeToRemove.RemoveConnectedObject();
      slimeInScene.Remove(slimeToRemove);
      slimeToRemove.ClickedSlimeEvent -= ClickedSlime;
      slimeToRemove.CleanUpStructure();
    }
  }

  protected override void CleanupObjectAfterDestroy()
  {
    UpdateConnectedSprite();
  }
  
  // Recursively check all connected slime to the originally clicked slime to find connected group
  public List<Slime> CheckConnectedSlime(Slime slimeClicked)
  {
    List<Slime> slimeInGroup = new List<Slime>();
    
    // Works as a breadth-first search: the list is also the queue and grows while the index walks
    // it. The Contains check adds each slime once, so the loop ends when no new neighbours turn
    // up. Contains scans the whole list, so the cost grows with the square of the group size.
    slimeInGroup.Add(slimeClicked);

    // Cannot loop over list, that's being added to. Use this for-loop instead
    for (int i = 0; i < slimeInGroup.Count; i++)
    {
      List<Slime> neighboursList = new List<Slime>(slimeInGroup[i].GetNeighbourSlime());

      for (int j = 0; j < neighboursList.Count; j++)
      {
        if (!slimeInGroup.Contains(neighboursList[j]))
        {
          slimeInGroup.Add(neighboursList[j]);
        }
      }
    }

    return slimeInGroup;
  }
  
  protected Slime GetSlimeFromGridTile(GridTile gt)
  {
    // Matches by GridTile reference and returns the first slime on that tile, or null.
    return slimeInScene.Find(s => s.connectedTile == gt);
  }

  public bool IsSlimeOnTile(GridTile gridTile)
  {
    // True when any slime's connectedTile is this exact tile.
    return slimeInScene.Find(s => s.connectedTile == gridTile) != null ? true : false;
  }
  #endregion
}
