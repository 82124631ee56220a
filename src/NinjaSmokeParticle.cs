/*
 * Loads its prefab from Resources on each read, and destroys itself lifeTime seconds after
 * starting.
 */
using UnityEngine;

public class NinjaSmokeParticle : MonoBehaviour {

	public static GameObject prefab {
		get { return Resources.Load("Particles/NinjaSmokeParticle", typeof(GameObject)) as GameObject; }
	}

	public float lifeTime = 1f;

	void Start() {
		Destroy(gameObject, lifeTime);
	}
}
