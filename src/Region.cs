// a part of the grid, opened when the player reaches its area
[System.Serializable]
public class Region {
	public Globals.AreaLevel areaLevel;
	public int width;				// in tiles
	public bool unlocked;
}
