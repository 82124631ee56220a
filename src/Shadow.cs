/*
 * Trails an actor on the ground under it, with the jump height taken off and z nudged 0.01
 * further. It removes itself once the actor is gone.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	protected MovingActor actor;
	protected Vector2 offset;

	public void Init(MovingActor actor, Vector2 offset, Vector2 scale) {
		this.actor = actor;
		this.offset = offset;
		transform.localScale = new Vector3(scale.x, scale.y, 1);
		Follow();
	}

	void Update() {
		if (actor == null) {
			Destroy(gameObject);
			return;
		}
		Follow();
	}

	void Follow() {
		Vector3 ground = actor.transform.position - new Vector3(0, actor.jumpHeight, 0);
		transform.position = new Vector3(ground.x + offset.x, ground.y + offset.y, ground.z + 0.01f);
	}
}
