using UnityEngine;

public class SpawnerObject : MonoBehaviour {

	public virtual GameObject SpawnObject() {
		return null;
	}

	// shows or hides the marker
	public void SetObjectState(bool state) {
		gameObject.SetActive(state);
	}
}
