/*
 * Exposes the menu camera's position for reading and setting, through a lazily found, cached scene
 * instance.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour {

	static MenuCamera _instance;
	public static MenuCamera instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MenuCamera)) as MenuCamera;
			}
			return _instance;
		}
	}

	public Vector3 GetPosition() {
		return transform.position;
	}

	public void SetPosition(Vector3 position) {
		transform.position = position;
	}
}
