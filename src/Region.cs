/// <summary>
/// An area of the town: its level, tile width and open state.
/// </summary>
[System.Serializable]
public class Region {
	public Globals.AreaLevel areaLevel;
	public int width;				// in tiles
	public bool unlocked;
}
