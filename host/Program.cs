// The start: does Unity's part for the game (builds the scenes, runs the player loop).
public static class Program {
	public static void Main(string[] args) {
	}
}
