/*
 * Marks the grid tiles under a structure as taken and the tiles around them as locked by a
 * neighbour, and undoes that. TilesAt walks the footprint from its front tile. LockTiles first
 * clears what it held before, then records the covered and neighbouring tiles in two lists.
 * UnlockTiles frees only what this instance still owns. Both end by having the grid recolour its
 * tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockToGrid : MonoBehaviour
{

	public int xSize = 1;
	public int ySize = 1;

	public Structure structure
	{
		get { return GetComponent<Structure>(); }
	}

	protected List<GridTile> lockedTiles = new List<GridTile>();
	protected List<GridTile> neighbourTiles = new List<GridTile>();

	// the tiles the structure covers when it stands at the position
	public List<GridTile> TilesAt(Vector3 position)
	{
		return TilesAt(position, xSize, ySize);
	}

	// the tiles of an xSize by ySize footprint, from its front tile along the north east and north west edges
	public static List<GridTile> TilesAt(Vector3 position, int xSize, int ySize)
	{
		List<GridTile> tiles = new List<GridTile>();
		// The position is the footprint's centre, so it moves down half the extra rows to reach
		// the front tile; with ySize 3 that is one tile height.
		GridTile front = TheGrid.instance.GetTileAtWorldPosition(new Vector2(position.x, position.y - TheGrid.instance.gridTileHeight * (ySize - 1) / 2f));
		for (int i = 0; i < xSize && front != null; i++)
		{
			GridTile tile = front;
			for (int j = 0; j < ySize && tile != null; j++)
			{
				tiles.Add(tile);
				tile = tile.GetNorthWest();
			}
			front = front.GetNorthEast();
		}
		return tiles;
	}

	public void LockTiles()
	{
		// Freeing first lets a moved structure drop its old tiles.
		UnlockTiles();
		lockedTiles = TilesAt(transform.position);
		foreach (GridTile tile in lockedTiles)
		{
			tile.lockToGrid = this;
			tile.isFree = GridTile.BlockedType.Blocked;
		}
		foreach (GridTile tile in lockedTiles)
		{
			foreach (GridTile neighbour in tile.surrounding)
			{
				if (neighbour.isFree == GridTile.BlockedType.IsFree || neighbour.isFree == GridTile.BlockedType.LockedByNeighbor)
				{
					neighbour.isFree = GridTile.BlockedType.LockedByNeighbor;
					neighbourTiles.Add(neighbour);
				}
			}
		}
		TheGrid.instance.UpdateGridTiles();
	}

	public void UnlockTiles()
	{
		foreach (GridTile tile in lockedTiles)
		{
			if (tile.lockToGrid == this)
			{
				tile.lockToGrid = null;
				tile.isFree = GridTile.BlockedType.IsFree;
			}
		}
		foreach (GridTile tile in neighbourTiles)
		{
			// A tile stays locked while any tile around it still holds a structure.
			if (tile.isFree == GridTile.BlockedType.LockedByNeighbor && !tile.surrounding.Exists(t => t.lockToGrid != null))
			{
				tile.isFree = GridTile.BlockedType.IsFree;
			}
		}
		lockedTiles.Clear();
		neighbourTiles.Clear();
		if (TheGrid.instance != null)
		{
			TheGrid.instance.UpdateGridTiles();
		}
	}
}
