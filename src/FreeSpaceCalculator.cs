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

	bool canPlace2x2 = true;
	bool canPlace3x3 = true;

	public bool CanPlace2x2() {
		return canPlace2x2;
	}

	public bool CanPlace3x3() {
		return canPlace3x3;
	}

  void GridUpdated(List<GridTile> grid) {
    StopAllCoroutines();
    StartCoroutine(CheckFor2x2(grid));
    StartCoroutine(CheckFor3x3(grid));
  }

  IEnumerator CheckFor2x2(List<GridTile> grid) {
    foreach(GridTile tile in grid) {
      if(
        tile.isFree == FreeState.free
        && tile.GetNorthEast() != null
        && tile.GetNorthEast().isFree == FreeState.free
        && tile.GetSouthEast() != null
        && tile.GetSouthEast().isFree == FreeState.free
        && tile.GetEast() != null
        && tile.GetEast().isFree == FreeState.free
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
      if(
        tile.isFree == FreeState.free
        && tile.GetEast() != null
        && tile.GetEast().isFree == FreeState.free
        && tile.GetWest() != null
        && tile.GetWest().isFree == FreeState.free
        && tile.GetSouth() != null
        && tile.GetSouth().isFree == FreeState.free
        && tile.GetNorth() != null
        && tile.GetNorth().isFree == FreeState.free
        && tile.GetNorthEast() != null
        && tile.GetNorthEast().isFree == FreeState.free
        && tile.GetSouthWest() != null
        && tile.GetSouthWest().isFree == FreeState.free
        && tile.GetSouthEast() != null
        && tile.GetSouthEast().isFree == FreeState.free
        && tile.GetNorthWest() != null
        && tile.GetNorthWest().isFree == FreeState.free
        ) {
        canPlace3x3 = true;
        yield break;
      }
      yield return null;
    }

    canPlace3x3 = false;
  }
}
