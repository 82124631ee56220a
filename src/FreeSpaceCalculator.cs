/*
 * Keeps two flags telling whether the grid still has room for a 2x2 or a 3x3 block of free tiles.
 * Each time TheGrid raises availableTilesUpdatedEvent, any scans still running are stopped and
 * both are restarted over the new tile list. The scans check one tile per frame, so a flag keeps
 * its old value until its scan finds a fit or runs out of tiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeSpaceCalculator : MonoBehaviour {
	
  private TheGrid _theGrid;
	public TheGrid theGrid {
    get {
      if(_theGrid == null) {
        _theGrid = GetComponent<TheGrid>();
      }
      return _theGrid;
    }
	}
	
	//Singleton creator
  private static FreeSpaceCalculator _instance;
	public static FreeSpaceCalculator instance {	
		get {
			if(_instance == null){
				_instance = (FreeSpaceCalculator)FindObjectOfType(typeof(FreeSpaceCalculator));
				//setup if first time
				if (_instance == null) {
					// With none in the scene, the grid prefab is loaded from Resources and this
					// component is taken from it.
					GameObject obj = (GameObject)Instantiate(Resources.Load("InScene/TheGrid", typeof(GameObject)));
					_instance = obj.GetComponent<FreeSpaceCalculator>();
					_instance.Init();
				}
			}
			return _instance;
		}
	}

  void Start() {
    Init();
  }

  void Init() {
    theGrid.availableTilesUpdatedEvent += GridUpdated;
  }

	/// <summary>
	/// Both start true, so before the first scan finishes placement is reported as possible.
	/// </summary>
	bool canPlace2x2 = true;
	bool canPlace3x3 = true;

	public bool CanPlace2x2() {
		return canPlace2x2;
	}

	public bool CanPlace3x3() {
		return canPlace3x3;
	}

  void GridUpdated(List<GridTile> grid) {
    // Stopping first means a newer tile list always replaces an unfinished scan of an older one.
    StopAllCoroutines();
    StartCoroutine(CheckFor2x2(grid));
    StartCoroutine(CheckFor3x3(grid));
  }

  IEnumerator CheckFor2x2(List<GridTile> grid) {
    // An empty list sets the flag false at once; a list of 400 tiles with no fit takes about 400
    // frames to turn it false.
    foreach(GridTile tile in grid) {
      // The tile and its east, north-east and south-east neighbours must all be free.
      if(
        tile.isFree == GridTile.BlockedType.IsFree
        && tile.GetNorthEast() != null
        && tile.GetNorthEast().isFree == GridTile.BlockedType.IsFree
        && tile.GetSouthEast() != null
        && tile.GetSouthEast().isFree == GridTile.BlockedType.IsFree
        && tile.GetEast() != null
        && tile.GetEast().isFree == GridTile.BlockedType.IsFree
        ) {
        canPlace2x2 = true;
        yield break;
      }
      yield return null;
    }

    canPlace2x2 = false;
  }
	
  IEnumerator CheckFor3x3(List<GridTile> grid) {
    foreach(GridTile tile in grid) {
      // The tile is the centre: it and all eight neighbours must be free.
      if(
        tile.isFree == GridTile.BlockedType.IsFree
        && tile.GetEast() != null
        && tile.GetEast().isFree == GridTile.BlockedType.IsFree
        && tile.GetWest() != null
        && tile.GetWest().isFree == GridTile.BlockedType.IsFree
        && tile.GetSouth() != null
        && tile.GetSouth().isFree == GridTile.BlockedType.IsFree
        && tile.GetNorth() != null
        && tile.GetNorth().isFree == GridTile.BlockedType.IsFree
        && tile.GetNorthEast() != null
        && tile.GetNorthEast().isFree == GridTile.BlockedType.IsFree
        && tile.GetSouthWest() != null
        && tile.GetSouthWest().isFree == GridTile.BlockedType.IsFree
        && tile.GetSouthEast() != null
        && tile.GetSouthEast().isFree == GridTile.BlockedType.IsFree
        && tile.GetNorthWest() != null
        && tile.GetNorthWest().isFree == GridTile.BlockedType.IsFree
        ) {
        canPlace3x3 = true;
        yield break;
      }
      yield return null;
    }

    canPlace3x3 = false;
  }
}
