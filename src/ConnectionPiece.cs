using UnityEngine;

// the sprite of a road piece for the sides on which it joins its neighbours
[System.Serializable]
public class ConnectionPiece {
	public bool northEast;
	public bool northWest;
	public bool southEast;
	public bool southWest;
	public Sprite sprite;
}
