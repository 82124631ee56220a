using UnityEngine;

public class SceneObject : MonoBehaviour {

	// unique identifier given by the controller that made it
	public int identifier;

	protected bool pauseGame;

	// the position on the ground; objects lower on the screen are drawn in front
	public virtual Vector2 scenePosition {
		get {
			return transform.position;
		}
		set {
			transform.position = new Vector3(value.x, value.y, value.y);
		}
	}

	protected virtual void PauseGame(bool pause) {
		pauseGame = pause;
	}
}
