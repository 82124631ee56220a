using UnityEngine;
using System.Collections.Generic;

public class GridTile : MonoBehaviour
{

	public enum BlockedType
	{
		IsFree,
		LockedByNeighbor,		// next to a structure: only some structures may be placed here
		Blocked
	}

	public int gridArrayPositionX;
	public int gridArrayPositionY;
	public Region region;

	public BlockedType isFree = BlockedType.IsFree;
	public LockToGrid lockToGrid;						// the structure standing on the tile
	public ConnectStructure connectStructure;			// the road or slime on the tile

	// path finding
	public int move_Cost = 1;
	public int g_Score;
	public int f_Score;
	public GridTile cameFrom;
	public List<GridTile> neighbours = new List<GridTile>();		// the four tiles that share an edge
	public List<GridTile> surrounding = new List<GridTile>();	// all eight tiles around

	public Color freeColor = new Color(1f, 1f, 1f, 0.5f);
	public Color lockedByNeighborColor = new Color(1f, 1f, 0f, 0.5f);
	public Color blockedColor = new Color(1f, 0f, 0f, 0.5f);

	// citizens and monsters walk where nothing is built: on the ground, roads and slime
	public bool isPassable
	{
		get { return lockToGrid == null; }
	}

	public SpriteRenderer spriteRenderer
	{
		get { return GetComponent<SpriteRenderer>(); }
	}

	GridTile Get(int dx, int dy)
	{
		return TheGrid.instance.GetTileAt(new Vector2(gridArrayPositionX + dx, gridArrayPositionY + dy));
	}
	int oddRow { get { return gridArrayPositionY % 2; } }

	public GridTile GetNorth() { return Get(0, 2); }
	public GridTile GetSouth() { return Get(0, -2); }
	public GridTile GetEast() { return Get(1, 0); }
	public GridTile GetWest() { return Get(-1, 0); }
	public GridTile GetNorthEast() { return Get(oddRow, 1); }
	public GridTile GetNorthWest() { return Get(oddRow - 1, 1); }
	public GridTile GetSouthEast() { return Get(oddRow, -1); }
	public GridTile GetSouthWest() { return Get(oddRow - 1, -1); }

	public void ConstructNeighboursList()
	{
		neighbours = new List<GridTile>() { GetNorthEast(), GetNorthWest(), GetSouthEast(), GetSouthWest() }.FindAll(t => t != null);
	}

	public void ConstructSurroundingList()
	{
		surrounding = new List<GridTile>() { GetNorth(), GetNorthEast(), GetEast(), GetSouthEast(), GetSouth(), GetSouthWest(), GetWest(), GetNorthWest() }.FindAll(t => t != null);
	}

	public void SetTileVisibility(bool show)
	{
		spriteRenderer.enabled = show;
	}

	// colours the tile by whether something can be placed on it
	public void UpdateTiles()
	{
		spriteRenderer.color = isFree == BlockedType.IsFree ? freeColor : isFree == BlockedType.LockedByNeighbor ? lockedByNeighborColor : blockedColor;
	}
}
