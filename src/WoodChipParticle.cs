/*
 * Destroys its object lifeTime seconds after Start; prefab loads from Resources again on each
 * access.
 */
using UnityEngine;

public class WoodChipParticle : MonoBehaviour {

	public static GameObject prefab {
		get { return Resources.Load("Particles/WoodChipParticle", typeof(GameObject)) as GameObject; }
	}

	public float lifeTime = 1f;

	void Start() {
		Destroy(gameObject, lifeTime);
	}
}
