/*
 * Asks the road controller for a road of its type here, and returns null when none is added.
 */
using UnityEngine;

public class RoadSpawner : SpawnerObject {

	public RoadDatabase.RoadType roadType;

	public override GameObject SpawnObject() {
		Road road = GameController.instance.roadController.AddRoad(transform.position, GameController.instance.roadDatabase.GetRoadData(roadType));
		return road == null ? null : road.gameObject;
	}
}
