using UnityEngine;

// a marker placed in the scene by the level designer; spawns its object when the game sets up the town
public class SpawnerObject : MonoBehaviour {

	public virtual GameObject SpawnObject() {
		return null;
	}

	// shows or hides the marker
	public void SetObjectState(bool state) {
		gameObject.SetActive(state);
	}
}
