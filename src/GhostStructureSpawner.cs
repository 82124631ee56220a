using UnityEngine;

public class GhostStructureSpawner : MonoBehaviour {

	public enum BuildingType {
		structure,
		decor,
		road
	}

	public BuildingType buildingType;
	protected BuildingData buildingData;

	public void SetupGhostStructure<T>(T buildingData, BuildingType buildingType) where T : BuildingData {
		this.buildingData = buildingData;
		this.buildingType = buildingType;
		GhostStructure ghost = GetComponent<GhostStructure>();
		ghost.Setup(buildingData, this);
	}

	// builds it; what is bought in the shop is paid for, what is moved in edit mode is not
	public void Spawn(Vector3 position) {
		bool buy = !GameController.instance.interaction.IsEditMode();
		// what edit mode moves was built (only that is picked up): it stands built where it is put, bought when it was
		System.DateTime purchaseTime = buy ? System.DateTime.Now.ToUniversalTime() : EditController.instance.GetPickedUpInfo().Value.originalPurchaseTime;
		Structure.StructureState state = buy ? Structure.StructureState.StructureConstruction : Structure.StructureState.StructureNormal;
		switch (buildingType) {
		case BuildingType.structure:
			GameController.instance.buildingController.AddNewBuilding(position, (StructureData)buildingData, purchaseTime, state);
			buy = false;
			break;
		case BuildingType.decor:
			GameController.instance.decorController.AddNewDecor(position, (DecorData)buildingData, purchaseTime, state, true);
			break;
		case BuildingType.road:
			GameController.instance.roadController.AddRoad(position, (RoadData)buildingData, true);
			GameController.instance.roadController.NewConnectorCreated();
			break;
		}
		if (buy) {
			CoinController.instance.AddCoins(-buildingData.price);
		}
	}
}
