using UnityEngine;

public static class Globals {

	// the areas of the town, opened one after the other as the player levels up
	public enum AreaLevel {
		area0 = 0,
		area1 = 1,
		area2 = 2,
		area3 = 3,
		area4 = 4
	}
}
