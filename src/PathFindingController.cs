using UnityEngine;
using System.Collections.Generic;
using System.Linq; 

/// <summary>
/// A* search over GridTile neighbours. Scores and cameFrom are stored on the tiles, so each search
/// overwrites the values from the one before.
/// </summary>
public class PathFindingController : MonoBehaviour {

    private static PathFindingController _instance;
	
	public int straightMoveCost;
	public int diagonalMoveCost;
	
	protected List<GridTile> _pathPositions;
	
	public static PathFindingController instance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(PathFindingController)) as PathFindingController;
				if(_instance == null)
				{
					_instance = Instantiate(Resources.Load("Controllers/PathFindingController",typeof(PathFindingController))) as PathFindingController;
					_instance.Init();
				}
			}
			return _instance;
		}
	}
	
	void Init () {
		
	}
	
	void Start () {
		SetupPathFinding();
	}

	void Update () {
	
	}

    public void SetupPathFinding()
    {
		// Subscribed in Start. pathPositions stays null until the grid first raises this event,
		// and callers of the random-tile methods need that to have happened.
		TheGrid.instance.availableTilesUpdatedEvent += UpdatePathPositions;
    }
    
    protected void UpdatePathPositions(List<GridTile> positions) {
        // Takes a copy, so later changes to the grid's list do not alter these positions.
        pathPositions = new List<GridTile>(positions);
    }

	public List<GridTile> pathPositions {
		get {
			return _pathPositions;
		}
	    
	    set {
	        _pathPositions = value;
	    }
	}

    public GridTile GetRandomAvailableTile() {
        // The int overload of Random.Range excludes the maximum, so every index from 0 to Count-1
        // can be picked. An empty list throws.
        return pathPositions[Random.Range(0, pathPositions.Count)];
    }
	
	public List<Vector2> GetPathPositions(GridTile startTile) {
        GridTile goalTile = GetRandomAvailableTile();
        // Redraws until the tile differs from startTile and is passable. The loop ends only if at
        // least one such tile exists.
        while (goalTile == startTile || goalTile.isPassable == false) {
            goalTile = GetRandomAvailableTile();
        }

        return GetPathPositions(startTile, goalTile);
    }

    public List<Vector2> GetPathPositions(GridTile startTile, GridTile goalTile) {
		List<GridTile> path = new List<GridTile>();

		path = GeneratePath(startTile, goalTile);
	
		List<Vector2> pathPos = new List<Vector2>();
	
		// A null path means the goal was unreachable, and the caller gets an empty list.
		if (path != null) {
			for (int i = 0; i < path.Count; i++) {
				// The start tile is not in the path, so the first position is the first step.
				pathPos.Add(path[i].transform.position);
			}
		}

		return pathPos;
	}
	
	public List<GridTile> GeneratePath(GridTile startTile, GridTile goalTile) {
		//The set of nodes already evaluated
		List<GridTile> closedSet = new List<GridTile>();
			//The set of currently discovered nodes still to be evaluated. 
			//Initially, only the start node is known. 
		List<GridTile> openSet = new List<GridTile>();
			//add startNode to openSet, technically using openSet add() method 
		openSet.Add(startTile);
			//for each node, which node it can most efficiently be reached from.
			//If a node can be reached from many nodes, cameFrom will eventually contain the
			//most efficient previous step.
		startTile.cameFrom = null;

            //For each node, the cost of getting from the start node to that node.
            startTile.g_Score = 0; //distance from start along optimal path.
            //For each node, the total cost of getting from the start node to the goal
            //by passing path currently.
            startTile.f_Score = startTile.g_Score + HeuristicEstimate(startTile, goalTile);

			while (openSet.Count >= 1) 
            {
                // Picks the open tile with the lowest f_Score. OrderBy is stable, so ties go to
                // the earliest added tile.
                GridTile currentTile = openSet.OrderBy(g => g.f_Score).FirstOrDefault();
                
                if (currentTile == goalTile) {
                    return ReconstructPath(startTile, goalTile);
                }

                openSet.Remove(currentTile);
                closedSet.Add(currentTile);
                for (int i = 0; i < currentTile.neighbours.Count; i++) {
                    GridTile neighbourTile = currentTile.neighbours[i];
                    if (neighbourTile == null) {
                        continue;
                    }
                    // The goal is allowed even when it is impassable, so a path can end on a
                    // blocked tile.
                    if((neighbourTile != goalTile && !neighbourTile.isPassable) || closedSet.Contains(neighbourTile)) {
                        continue; //Ignore the neighbor which is already evaluated.
                    }

                    // Step cost is the base straight or diagonal cost times the neighbour's
                    // move_Cost. For example, diagonal 14 with move_Cost 2 adds 28.
                    int tentativeGScore = currentTile.g_Score + DistanceBetweenNeighbours(currentTile, neighbourTile) * neighbourTile.move_Cost;

                    //The distance from start to a neighbor. Parameter.
                    if(!openSet.Contains(neighbourTile) || tentativeGScore < neighbourTile.g_Score) { //new tile or better tentative Score.
                        neighbourTile.cameFrom = currentTile; //best gScore previous node traversal
                        neighbourTile.g_Score = tentativeGScore;

                        //The sum of g(x) + h(x) the score for traversal
                        neighbourTile.f_Score = neighbourTile.g_Score + HeuristicEstimate(neighbourTile, goalTile);
                        if (!openSet.Contains(neighbourTile)) {
                            openSet.Add(neighbourTile);
                        }

                    }
                }
            }

		// The open set ran out without reaching the goal.
		return null;
	}

    //For A*, heuristic of node to find most efficient node to move to.
    protected int HeuristicEstimate(GridTile currentTile, GridTile goalTile) {
        Vector2 gridDistance = GridDistanceBetweenNodesNormalized(currentTile, goalTile);

        // Counts twice the tile distance on each axis at straight cost, truncated to int. For
        // example, 3 across and 1 down with cost 10 gives 60 + 20 = 80.
        int estimate = (int)(gridDistance.x * 2 * straightMoveCost + gridDistance.y * 2 * straightMoveCost);

        return estimate; //return straight distance in terms of grid move cost

    }

    protected int DistanceBetweenNeighbours(GridTile currentTile, GridTile neighbourTile) {
        Vector2 gridDistance = GridDistanceBetweenNodesNormalized(currentTile, neighbourTile);

        int distance = 0;

        // A neighbour less than one tile away on either axis counts as a straight move. Otherwise
        // it is diagonal.
        if (gridDistance.x < 1 || gridDistance.y < 1) {
            distance = straightMoveCost;
        } else {
            distance = diagonalMoveCost;
        }

        return distance;
    }

    protected List<GridTile> ReconstructPath(GridTile startTile, GridTile goalTile) {
        List<GridTile> path = new List<GridTile>();
        // Walks cameFrom back from the goal and stops before the start tile. When start equals
        // goal, the path holds only the goal.
        path.Insert(0, goalTile);

        GridTile traceTile = goalTile.cameFrom;
        while(traceTile != null && traceTile != startTile) {
            path.Insert(0, traceTile);
            traceTile = traceTile.cameFrom;
        }

        return path;
    }

    public Vector2 GridDistanceBetweenTiles(GridTile currentNode, GridTile goalTile) {
        int distanceX = Mathf.Abs(currentNode.gridArrayPositionX) - Mathf.Abs(goalTile.gridArrayPositionX);
        int distanceY = Mathf.Abs(currentNode.gridArrayPositionY) - Mathf.Abs(goalTile.gridArrayPositionY);

        return new Vector2(Mathf.Abs(distanceX), Mathf.Abs(distanceY));
    }

    public Vector2 GridDistanceBetweenNodesNormalized(GridTile currentTile, GridTile goalTile) {
        Vector2 currentNodePosition = currentTile.transform.position;
        Vector2 goalNodePosition = goalTile.transform.position;

        // Dividing the world offset by the tile size gives the distance in tiles. For example, an
        // offset of 3.0 with a width of 1.5 gives 2.
        float distanceX = (currentNodePosition.x - goalNodePosition.x) / TheGrid.instance.gridTileWidth;
        float distanceY = (currentNodePosition.y - goalNodePosition.y) / TheGrid.instance.gridTileHeight;

        return new Vector2(Mathf.Abs(distanceX), Mathf.Abs(distanceY));
    }
}
