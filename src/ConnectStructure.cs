/*
 * A structure on one grid tile that joins up with structures of exactly the same type on its four
 * diagonal sides. Placing it recalculates its own shape and its neighbours' shapes, then recounts
 * the grid's open tiles. Removing it frees the tile. Subclasses draw the shape in
 * UpdateShapeSprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectStructure : Structure
{

	public GridTile connectedTile;

	public Vector2 worldCord
	{
		get { return transform.position; }
	}

	// the sides that join: north east, north west, south east, south west
	protected bool[] connections = new bool[4];
	public int numberOfConnections { get; protected set; }

	public void SetTiles()
	{
		// The tile under its position is blocked; off the grid the tile is null and nothing is
		// blocked.
		connectedTile = TheGrid.instance.GetTileAtWorldPosition(worldCord);
		if (connectedTile != null)
		{
			connectedTile.isFree = GridTile.BlockedType.Blocked;
		}
	}

	// joins its neighbours, and the grid's open tiles are counted again
	public void SetupStructure(GridTile gridTile)
	{
		connectedTile = gridTile;
		CalculateShape();
		foreach (ConnectStructure neighbour in GetNeighbours())
		{
			neighbour.CalculateShape();
		}
		TheGrid.instance.UpdateAvailableTiles();
	}

	// the structures of the same kind on the tiles that share an edge with this one
	protected List<ConnectStructure> GetNeighbours()
	{
		List<ConnectStructure> neighbours = new List<ConnectStructure>();
		if (connectedTile == null)
		{
			return neighbours;
		}
		foreach (GridTile tile in connectedTile.neighbours)
		{
			// Types must match exactly, so a subclass of the same base does not join.
			if (tile.connectStructure != null && tile.connectStructure.GetType() == GetType())
			{
				neighbours.Add(tile.connectStructure);
			}
		}
		return neighbours;
	}

	public void CalculateShape()
	{
		if (connectedTile == null)
		{
			return;
		}
		GridTile[] sides = { connectedTile.GetNorthEast(), connectedTile.GetNorthWest(), connectedTile.GetSouthEast(), connectedTile.GetSouthWest() };
		numberOfConnections = 0;
		for (int i = 0; i < sides.Length; i++)
		{
			// Order follows connections: roads to the north east and south west give true, false,
			// false, true and 2 connections. Missing edge tiles count as unconnected.
			connections[i] = sides[i] != null && sides[i].connectStructure != null && sides[i].connectStructure.GetType() == GetType();
			if (connections[i])
			{
				numberOfConnections++;
			}
		}
		// Runs even with no connections, so a lone piece is redrawn too.
		UpdateShapeSprite();
	}

	protected virtual void UpdateShapeSprite()
	{
	}

	public override void CleanUpStructure()
	{
		base.CleanUpStructure();
		if (connectedTile != null)
		{
			// Clears the tile's link only if it points here, so a different structure linked to
			// that tile keeps its link.
			if (connectedTile.connectStructure == this)
			{
				connectedTile.connectStructure = null;
			}
			// The tile becomes free whatever its state was before.
			connectedTile.isFree = GridTile.BlockedType.IsFree;
			TheGrid.instance.UpdateAvailableTiles();
		}
	}
}
