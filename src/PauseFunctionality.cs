/*
 * Stores a pause flag that subclasses can set by overriding PauseGame.
 */
using UnityEngine;

public class PauseFunctionality : MonoBehaviour {

	protected bool pauseGame;

	protected virtual void PauseGame(bool pause) {
		pauseGame = pause;
	}
}
