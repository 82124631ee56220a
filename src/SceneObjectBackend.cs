/// <summary>
/// A serializable save record for a scene object, built empty, copied from another record, or from
/// a scene object's position and identifier.
/// </summary>
[System.Serializable]
public class SceneObjectBackend : ControllerBackendObject {

	public SceneObjectBackend() {
	}

	public SceneObjectBackend(SceneObjectBackend sceneObjectBackend) : base(sceneObjectBackend) {
	}

	public SceneObjectBackend(SceneObject sceneObject) : base(sceneObject.scenePosition, sceneObject.identifier) {
	}
}
