/*
 * One sprite and the diagonal sides on which that piece joins.
 */
using UnityEngine;

[System.Serializable]
public class ConnectionPiece {
	public bool northEast;
	public bool northWest;
	public bool southEast;
	public bool southWest;
	public Sprite sprite;
}
