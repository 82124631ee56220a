// the saved state of a SceneObject: where it is and which one it is
[System.Serializable]
public class SceneObjectBackend : ControllerBackendObject {

	public SceneObjectBackend() {
	}

	public SceneObjectBackend(SceneObjectBackend sceneObjectBackend) : base(sceneObjectBackend) {
	}

	public SceneObjectBackend(SceneObject sceneObject) : base(sceneObject.scenePosition, sceneObject.identifier) {
	}
}
