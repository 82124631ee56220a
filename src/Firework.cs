/*
 * Rises at upSpeed and drifts sideways by xForce per second. It is destroyed lifeTime seconds
 * after it starts.
 */
using UnityEngine;

public class Firework : MonoBehaviour {

	public float upSpeed = 4f;
	public float lifeTime = 1.5f;

	protected float xForce;

	public void SetXForce(float force) {
		xForce = force;
	}

	void Start() {
		Destroy(gameObject, lifeTime);
	}

	void Update() {
		transform.position += new Vector3(xForce, upSpeed, 0) * Time.deltaTime;
	}
}
