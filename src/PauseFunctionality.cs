using UnityEngine;

// stops what the object does while the game is paused (GameController.pauseEvent)
public class PauseFunctionality : MonoBehaviour {

	protected bool pauseGame;

	protected virtual void PauseGame(bool pause) {
		pauseGame = pause;
	}
}
