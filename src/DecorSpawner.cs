/*
 * Places a decor of its type at its own position, not placed by the player, and returns its
 * GameObject or null.
 */
using UnityEngine;

public class DecorSpawner : SpawnerObject {

	public DecorDatabase.DecorType decorType;

	public override GameObject SpawnObject() {
		Decor decor = GameController.instance.decorController.AddNewDecor(transform.position, decorType, false);
		return decor == null ? null : decor.gameObject;
	}
}
