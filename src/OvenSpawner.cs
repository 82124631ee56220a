using UnityEngine;

// places the oven of an area (OvenController.AddOvenToScene)
public class OvenSpawner : SpawnerObject {

	public Globals.AreaLevel areaLevel;

	public override GameObject SpawnObject() {
		return GameController.instance.ovenController.AddOvenToScene(transform.position, areaLevel).gameObject;
	}
}
