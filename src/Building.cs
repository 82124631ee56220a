/*
 * A placed structure that takes its sprite, grid size and build time from its StructureData.
 */
using UnityEngine;

public class Building : Structure
{

	public StructureData structureData;

	public float itemSlotBigScale = 1.2f;		// the scale of an item in the building's slot

	protected override float buildTime
	{
		get { return structureData.buildTime; }
	}

	/// <summary>
	/// Must run before buildTime is read, since that reads structureData.
	/// </summary>
	public void SetupBuilding(StructureData structureData)
	{
		this.structureData = structureData;
		spriteRenderer.sprite = structureData.sprite;
		lockToGrid.xSize = structureData.xSize;
		lockToGrid.ySize = structureData.ySize;
	}

	public void SetNewlyAddedItemState(BuildingItem buildingItem)
	{
		buildingItem.SetItemState(true, itemSlotBigScale);
	}

	/// <summary>
	/// Leaves the removal to the building controller.
	/// </summary>
	public override void DestroyStructure()
	{
		GameController.instance.buildingController.RemoveBuildingAccesser(this);
	}
}
