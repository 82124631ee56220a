/*
 * Builds a staggered isometric grid of GridTile objects in Awake, tags each column with a Region
 * by accumulated region widths, and converts between world positions and [column,row] array
 * indices. Odd rows sit half a tile to the right, and each row is half a tile height above the
 * previous. The available tile list holds tiles whose region is unlocked and which are passable;
 * it is rebuilt on Start and after region changes, and each rebuild fires
 * availableTilesUpdatedEvent. Placement checks and nearest-tile lookup all go through WorldToGrid
 * and GetTileAt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TheGrid : MonoBehaviour
{
	/// <summary>
	/// Invoked at the end of CreateGrid, after every tile and its neighbour lists exist.
	/// </summary>
	public System.Action SetupGrid;
	/// <summary>
	/// Receives the caller's list before the internal copy is stored, so availableTiles still
	/// returns the old list during the handler.
	/// </summary>
	public System.Action<List<GridTile>> availableTilesUpdatedEvent;

	private static TheGrid _instance = null;
	/// <summary>
	/// Set in OnApplicationQuit so the instance getter does not spawn a new grid from Resources
	/// while the application shuts down.
	/// </summary>
	private static bool _isApplicationQuitting = false;
	
	public GameObject gridTilePrefab = null;
	/// <summary>
	/// Indexed [column, row]; gridWidth is the column count and gridHeight the row count.
	/// </summary>
	public GridTile[,] grid;
	
	public float gridTileWidth;
	public float gridTileHeight;
	public int gridWidth;
	public int gridHeight;
	
	public List<Region> regions;

	protected List<GridTile> _availableTiles = new List<GridTile>();
	protected bool _showGrid;
	
	public static TheGrid instance
	{
		get
		{
			// Looks for an existing TheGrid in the scene first and only loads the prefab when none
			// is found.
			if(_instance == null)
			{
			  _instance = FindObjectOfType(typeof (TheGrid)) as TheGrid;
			  // no game object found so create new one from prefab
			  if (_instance == null && !Application.isLoadingLevel && !_isApplicationQuitting)
			  {
                  // Awake, and so CreateGrid, runs during Instantiate, before Init is called
                  // below.
                  GameObject gameobject = Instantiate(Resources.Load("InScene/TheGrid", typeof(GameObject))) as GameObject;
		          _instance = gameobject.GetComponent<TheGrid>();
			      _instance.Init();
			  }
			}
			return _instance;
		}
	}
	
	private void OnApplicationQuit()
	{
		_isApplicationQuitting = true;
	}
	
	protected void Init()
	{
		
	}

	private void Awake()
	{
		CreateGrid();
	}

	public float leftEdgeOfGridWorldPos 
	{ 
		get 
		{ 
			return this.transform.position.x; 
		} 
	}
	
	/// <summary>
	/// Spans the full gridWidth columns, whether or not their regions are unlocked.
	/// </summary>
	public float rightEdgeOfGridWorldPos 
	{ 
		get 
		{ 
			return this.transform.position.x + (gridWidth * gridTileWidth); 
		} 
	}

	public List<GridTile> availableTiles
	{
		get { return _availableTiles; }
		// Both the stored list and the event argument are built from value, so later changes to
		// the caller's list leave _availableTiles unchanged.
		set
		{
			if(availableTilesUpdatedEvent != null)
				availableTilesUpdatedEvent(value);
			
			_availableTiles = new List<GridTile>(value); 
		}
	}

	protected Globals.AreaLevel areaLevel 
	{
		get 
		{ 
			return GameController.instance.progressionSystem.areaLevel;
		} 
	}

	/// <summary>
	/// Counts regions by area level against the progression system, not by their unlocked flag, so
	/// it can differ from unlockedGridWidth.
	/// </summary>
	public int availableGridWidth
	{
		get
		{
			List<Region> unlockedRegions = regions.FindAll( r => r.areaLevel <= areaLevel);

			int gridAreaWidth = 0;
			for (int i = 0; i < unlockedRegions.Count; i++)
			{
				gridAreaWidth += unlockedRegions[i].width;
			}

			return  gridAreaWidth;
		}
	}

	public bool showGrid
	{
		get { return _showGrid; }
		protected set { _showGrid = value; }
	}
	
	public void ShowGrid(bool show)
	{
		showGrid = show;
		
		foreach (GridTile t in grid)
		{
			t.SetTileVisibility(show);
		}
	}
	
	public void UpdateGridTiles()
	{
		foreach (GridTile t in grid)
		{
			t.UpdateTiles();
		}
	}
	
	/// <summary>
	/// Width and height are tile counts, not world units, while the origin is in world units.
	/// </summary>
	public Rect GetUnlockedGrid()
	{
		return new Rect(transform.position.x, transform.position.y, unlockedGridWidth, gridHeight);
	}
	
	/// <summary>
	/// Returns the first locked region in list order, or null when all are unlocked.
	/// </summary>
	public Region GetNextRegion()
	{
		for (int i = 0; i < regions.Count; i++)
		{
			if(!regions[i].unlocked)
				return regions[i];
		}
		
		return null;
	}

	/// <summary>
	/// Unlocks every region at or below the current area level, not just one, and then rebuilds the
	/// available tiles.
	/// </summary>
	public void UnlockNextArea()
	{
		foreach(Region r in regions)
		{
			if(r.areaLevel <= areaLevel)
				r.unlocked = true;
		}

		UpdateAvailableTiles();
	}
	

	/// <summary>
	/// Reassigns regions only for the unlocked columns; with widths 3 and 2, columns 0–2 get region
	/// 0 and columns 3–4 get region 1.
	/// </summary>
	public void UpdateGridRegions()
	{
		int currentRegionIndex = 0;
		int gridAccum = regions[currentRegionIndex].width;

		for (int i = 0; i < unlockedGridWidth; i++)
		{
			for (int j = 0; j < gridHeight; j++)
			{
				grid[i,j].region = regions[currentRegionIndex];
			}

			// The index stops at the last region, so any columns past the summed widths stay in
			// the last region.
			if(gridAccum <= i + 1 && currentRegionIndex < regions.Count-1)
			{
				currentRegionIndex ++;
				gridAccum += regions[currentRegionIndex].width;
			}
		}

		UpdateAvailableTiles();
	}

	/// <summary>
	/// A tile counts as available only when its region is unlocked and it is passable; its
	/// BlockedType is not checked here.
	/// </summary>
	public void UpdateAvailableTiles()
	{
		List<GridTile> updatedAvailableTiles = new List<GridTile>();
		foreach(GridTile t in grid)
		{
			if(t.region.unlocked && t.isPassable)
				updatedAvailableTiles.Add(t);
		}

		availableTiles = new List<GridTile>(updatedAvailableTiles);
	}

	/// <summary>
	/// Sum of unlocked region widths, clamped to [0, gridWidth].
	/// </summary>
	protected float unlockedGridWidth
	{
		get
		{
			float width = 0;

			for (int i = 0; i < regions.Count; i++)
			{
				if(regions[i].unlocked)
					width += regions[i].width;
			}

			width = Mathf.Clamp(width, 0, gridWidth);
			return width;
		}
	}

	// gridPosition can be half
	public Vector3 GridToWorld(Vector2 gridPosition)
	{
		// Rounds first, so half positions snap to whole indices; for example (3,5) with unit tiles
		// gives an offset of (3.5, 2.5), because odd row 5 shifts half a tile right and its height
		// is 5/2.
		gridPosition = new Vector2(Mathf.Round(gridPosition.x), Mathf.Round(gridPosition.y));

		//2D isometric grid, odd here as array is [x,y] not [y,x]
		float x = gridPosition.x;
		if(gridPosition.y % 2 != 0)
			x += .5f;
		float y = (gridPosition.y / 2);
		
		x *= gridTileWidth;
		y *= gridTileHeight;
		
		return this.transform.position + new Vector3(x,y,0);
	}
	
	//World to Grid side of things
	public Vector3 SnapToGrid(Vector3 worldPosition)
	{
		return SnapToGrid (worldPosition, 1);
	}

	public Vector3 SnapToGrid(Vector3 worldPosition, float size)
	{
		// For an odd size the offset is zero; for an even size it is half a tile height, so
		// even-sized footprints snap between rows. It reads the tile height from the static
		// instance, not from this.
		float halfSizeOffsetY = (1-size % 2) * instance.gridTileHeight*.5f;
		Vector2 newPos = new Vector2(worldPosition.x - this.transform.position.x, worldPosition.y - (this.transform.position.y  + halfSizeOffsetY));
		
		// i and j are rounded diagonal coordinates; with unit tiles and a local offset of (1.3,
		// 0.4), i = round(-0.9) = -1 and j = round(1.7) = 2.
		float i = Mathf.Round ((newPos.y) / gridTileHeight - (newPos.x) / gridTileWidth);
		float j = Mathf.Round ((newPos.y) / gridTileHeight + (newPos.x) / gridTileWidth);
		
        // (j-i)/2 and (j+i)/2 rebuild the point; the example above gives (1.5, 0.5), the centre of
        // column 1, row 1.
        return new Vector3 (this.transform.position.x, this.transform.position.y+halfSizeOffsetY, this.transform.position.z) + new Vector3 ((j - i) / 2f * gridTileWidth, (j + i) / 2f * gridTileHeight, 0);
	}

	public Vector3 SnapToUnlockedGrid(Vector3 worldPosition)
	{
		return SnapToUnlockedGrid (worldPosition, 1);
	}

	public Vector3 SnapToUnlockedGrid(Vector3 worldPosition, float size)
	{
		float halfSizeOffsetY = (1-size % 2) * gridTileHeight*.5f;
		Vector2 newPos = new Vector2(worldPosition.x - this.transform.position.x, worldPosition.y - (this.transform.position.y  + halfSizeOffsetY));
		
		float i = Mathf.Round ((newPos.y) / gridTileHeight - (newPos.x) / gridTileWidth);
		float j = Mathf.Round ((newPos.y) / gridTileHeight + (newPos.x) / gridTileWidth);

		// pickX and pickY are in half-tile units, and a tile centre needs both to share parity.
		// Clamping to the unlocked width can break that, so the edge rules below restore it.
		float pickX = Mathf.Clamp((j - i), 0, unlockedGridWidth*2-1);
		float pickY = Mathf.Clamp((j + i), 0, gridHeight-1);
		
		// On the bottom row pickX is made even, and then clamped again to the unlocked width.
		if(pickY == 0)
		{
			pickX += pickX % 2;
			pickX = Mathf.Clamp(pickX, 0, unlockedGridWidth*2-1);
		}
		else if(pickY == gridHeight-1)
		{
			pickX += pickX % 2 == 0 ? 1 : 0;
		}

		// On the left edge pickY is made even, so 3 becomes 4; on the right edge it is made odd.
		if(pickX == 0)
		{
			pickY += pickY % 2;
		}
		else if(pickX == unlockedGridWidth*2-1)
		{
			pickY += pickY % 2 == 0 ? 1 : 0;
		}

		return new Vector3 (this.transform.position.x, this.transform.position.y+halfSizeOffsetY, this.transform.position.z) + new Vector3 (pickX / 2f * gridTileWidth, pickY / 2f * gridTileHeight, 0);
	}
	
	public Vector2 WorldToGrid(Vector3 worldPosition)
	{
		Vector3 localGridCorrectedPos = SnapToGrid(worldPosition) - this.transform.position;

		float arrayPosY = ((localGridCorrectedPos.y) / gridTileHeight)*2;
		float arrayPosX = localGridCorrectedPos.x / gridTileWidth;

		// Odd rows carry the half-tile shift from GridToWorld. Subtracting .49 rather than .5
		// keeps, for example, 1.5 at 1.01, which Convert.ToInt32 rounds to 1 and not to a
		// float-error neighbour.
		if((Convert.ToInt32(arrayPosY % 2)) != 0)
			arrayPosX -= .49f;
		
		return new Vector2(Convert.ToInt32(arrayPosX), Convert.ToInt32(arrayPosY));
	}
	
	public bool IsTileValidWorldCords(Vector2 worldPosition)
	{
		return (GetTileAt(WorldToGrid(worldPosition)) != null);
	}
	
	public bool AreAllTilesOutsideGrid(List<GridTile> tiles)
	{
		for (int i = 0; i < tiles.Count; i++)
		{
			if(IsTileValidWorldCords(tiles[i].transform.position))
				return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false only when the tile is locked to an object with the given tag; positions off
	/// the grid return true.
	/// </summary>
	public bool IsTileValidWorldCordsWithTag(Vector2 worldPosition, string tag)
	{
		GridTile t = GetTileAt(WorldToGrid(worldPosition));
		
		if(t != null && t.lockToGrid != null)
		{
			return (t.lockToGrid.tag != tag);
		}

		return true;
	}
	
	public bool CanPlaceStructureOnTileWorldCords(Vector2 worldPosition)
    {
        return CanPlaceTileGridCords(WorldToGrid(worldPosition));
    }
	public bool CanPlaceStructureOnTileWorldCords(Vector2 worldPosition, bool allowOnLockedByNeighbor)
    {
        return CanPlaceTileGridCords(WorldToGrid(worldPosition), allowOnLockedByNeighbor);
    }

    public bool CanPlaceOverrideStructureOnTileWorldCords(Vector2 worldPosition)
	{
		return CanOverridePlaceTileGridCords(WorldToGrid(worldPosition));
	}
	
	public bool CanPlaceTileGridCords(Vector2 gridPosition)
	{
        return CanPlaceTileGridCords(gridPosition, false);
	}
	
	/// <summary>
	/// Requires an in-bounds tile that is not Blocked and lies in an unlocked region;
	/// LockedByNeighbor tiles pass only when allowOnLockedByNeighbor is true.
	/// </summary>
	public bool CanPlaceTileGridCords(Vector2 gridPosition, bool allowOnLockedByNeighbor)
	{   
		GridTile t = GetTileAt(gridPosition);
		if(t != null 
        && t.isFree != GridTile.BlockedType.Blocked
        && t.region.unlocked)
		{
			if(!allowOnLockedByNeighbor && t.isFree == GridTile.BlockedType.LockedByNeighbor)
                return false;

            return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// An empty tile can always be overridden, while a locked tile can only be overridden when it
	/// holds a structure.
	/// </summary>
	public bool CanOverridePlaceTileGridCords(Vector2 gridPosition)
	{   
		GridTile t = GetTileAt(gridPosition);
		if(t != null)
		{
			if(t.lockToGrid != null)
			{
				if(t.lockToGrid.structure != null)
				{
					// The type test is exact, so subclasses of Decor do not count.
					if(t.connectStructure != null || t.lockToGrid.structure.GetType() == typeof(Decor))
					{
						return true;
					}
				}
				
				return false;
			}
			
			return true;
		}
		
		return false;
	}
	
	public GridTile GetTileAtWorldPosition(Vector2 worldPosition)
	{
		return GetTileAt(WorldToGrid(worldPosition));
	}
	
	/// <summary>
	/// Convert.ToInt32 rounds half to even, so 2.5 maps to index 2 and 3.5 maps to 4.
	/// </summary>
	public GridTile GetTileAt(Vector2 gridPosition)
	{
		int posX = Convert.ToInt32(gridPosition.x);
		int posY = Convert.ToInt32(gridPosition.y);
		
		if(posX >= 0 && posX < gridWidth && posY >= 0 && posY < gridHeight)
		{
			return grid[posX, posY];
		}
		
		return null;
	}

    /// <summary>
    /// Clamps the coordinates into the columns allowed by the area level and into the rows, then
    /// searches outward unless occupied tiles are allowed.
    /// </summary>
    public GridTile GetNearestGridTile(Vector2 worldPosition, bool includeOccupiedTiles = false)
    {
        Vector2 gridCoords = WorldToGrid(worldPosition);

        float offsetX = 0;
        float offsetY = 0;

        if (gridCoords.x < 0)
        {
            offsetX = 0 - gridCoords.x;
        }
        else if (gridCoords.x > availableGridWidth - 1)
        {
            offsetX = (availableGridWidth - 1) - gridCoords.x;
        }

        if (gridCoords.y < 0)
        {
            offsetY = 0 - gridCoords.y;
        }
        else if (gridCoords.y > gridHeight - 1)
        {
            offsetY = (gridHeight - 1) - gridCoords.y;
        }

        Vector2 newGridCoords = new Vector2(gridCoords.x + offsetX, gridCoords.y + offsetY);

        GridTile gridTile = GetTileAt(newGridCoords);

        // Breadth-first search: available works as a queue and checkedTiles holds visited tiles,
        // so the first passable, non-Blocked tile found is the fewest neighbour steps away.
        if(!includeOccupiedTiles)
        {
            List<GridTile> available = new List<GridTile>();
            available.Add(gridTile);

            List<GridTile> checkedTiles = new List<GridTile>();
            while(!gridTile.isPassable || gridTile.isFree == GridTile.BlockedType.Blocked)
            {
                checkedTiles.Add(gridTile);
                foreach(GridTile t in gridTile.neighbours)
                {
                    if(!checkedTiles.Contains(t))
                        available.Add(t);
                }
                available.Remove(gridTile);
                gridTile = available[0];
            }
        }

        return gridTile;
    }




    public bool IsTileAvailable(GridTile tile)
    {
        return availableTiles.Contains(tile);
    }

	public void SetTileColours(List<GridTile> tiles, Color color)
	{
        for (int i = 0; i < tiles.Count; i++)
		{
			tiles[i].spriteRenderer.color = color;
		}
	}

	/// <summary>
	/// Each tile's region is set as it is created, using the same width accumulation as
	/// UpdateGridRegions.
	/// </summary>
	protected void CreateGrid()
	{
		grid = new GridTile[gridWidth,gridHeight];
		
		int currentRegionIndex = 0;
		int gridAccum = regions[currentRegionIndex].width;
		for (int i = 0; i < gridWidth; i++)
		{
			for (int j = 0; j < gridHeight; j++)
			{
				GameObject gridTile = Instantiate(gridTilePrefab,GridToWorld(new Vector2(i,j)),Quaternion.identity) as GameObject;
				gridTile.transform.localScale = new Vector3(gridTileWidth, gridTileHeight, 1);
				grid[i,j] = gridTile.GetComponent<GridTile>();
				grid[i,j].transform.parent = transform;
				
				grid[i,j].gridArrayPositionX = i;
				grid[i,j].gridArrayPositionY = j;

				// At i = 3 with a first region width of 3, the index advances, so column 3 starts
				// the second region.
				if(i >= gridAccum && currentRegionIndex < regions.Count-1)
				{
					currentRegionIndex ++;
					gridAccum += regions[currentRegionIndex].width;
				}

				grid[i,j].region = regions[currentRegionIndex];
			}
		}
		
		// Runs as a second pass so that grid is completely filled before any tile builds its
		// neighbour lists.
		for (int i = 0; i < gridWidth; i++)
		{
			for (int j = 0; j < gridHeight; j++)
			{
				grid[i,j].ConstructNeighboursList();
				grid[i,j].ConstructSurroundingList();
			}
		}
		
		// Applies the current flag to the new tiles; _showGrid is false unless it was set
		// beforehand.
		ShowGrid(showGrid);
		
		if(SetupGrid != null)
		   SetupGrid();
	}

	/// <summary>
	/// Runs after Awake has built the grid, so region unlocked flags must be set by now for the
	/// first available list to be correct.
	/// </summary>
	private void Start()
	{
		UpdateAvailableTiles();
	}
}
