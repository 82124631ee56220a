using UnityEngine;

// the wood chips that fly from the saw; they go when they have played
public class WoodChipParticle : MonoBehaviour {

	public static GameObject prefab {
		get { return Resources.Load("Particles/WoodChipParticle", typeof(GameObject)) as GameObject; }
	}

	public float lifeTime = 1f;

	void Start() {
		Destroy(gameObject, lifeTime);
	}
}
