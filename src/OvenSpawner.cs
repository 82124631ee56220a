/*
 * Spawns an oven for its area level at this marker's position.
 */
using UnityEngine;

public class OvenSpawner : SpawnerObject {

	public Globals.AreaLevel areaLevel;

	public override GameObject SpawnObject() {
		return GameController.instance.ovenController.AddOvenToScene(transform.position, areaLevel).gameObject;
	}
}
