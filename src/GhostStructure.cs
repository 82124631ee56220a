using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Dragable))]
public class GhostStructure : MonoBehaviour {

	public Color canPlaceColor = new Color(0.5f, 1f, 0.5f, 0.7f);
	public Color cannotPlaceColor = new Color(1f, 0.5f, 0.5f, 0.7f);

	protected BuildingData buildingData;
	protected GhostStructureSpawner spawner;

	public void Setup(BuildingData buildingData, GhostStructureSpawner spawner) {
		this.buildingData = buildingData;
		this.spawner = spawner;
		GetComponent<SpriteRenderer>().sprite = buildingData.sprite;
		Snap();

		GetComponent<Dragable>().BeingDraggedEvent += Snap;
		GameController.instance.interaction.SetBuildMode(true);
		ConfirmMenu.instance.PressedButtonEvent += PressedButton;
		ConfirmMenu.instance.ShowButtons();
	}

	protected int xSize { get { return Mathf.Max(1, buildingData.xSize); } }
	protected int ySize { get { return Mathf.Max(1, buildingData.ySize); } }

	// keeps it on the open part of the grid and colours it by whether it can be placed
	protected void Snap() {
		Vector3 snapped = TheGrid.instance.SnapToUnlockedGrid(transform.position, Mathf.Max(xSize, ySize));
		transform.position = new Vector3(snapped.x, snapped.y, transform.position.z);
		GetComponent<SpriteRenderer>().color = CanPlace() ? canPlaceColor : cannotPlaceColor;
	}

	// every tile under it is open and free
	public bool CanPlace() {
		List<GridTile> tiles = LockToGrid.TilesAt(transform.position, xSize, ySize);
		if (tiles.Count < xSize * ySize) {
			return false;
		}
		return tiles.TrueForAll(t => TheGrid.instance.CanPlaceStructureOnTileWorldCords(t.transform.position, buildingData.canPlaceOnBlockedByNeighbor || spawner.buildingType == GhostStructureSpawner.BuildingType.road));
	}

	protected void PressedButton(ConfirmMenu.Status status) {
		if (status == ConfirmMenu.Status.STATUS_CONFIRM) {
			if (!CanPlace()) {
				return;
			}
			spawner.Spawn(transform.position);
		}
		ConfirmMenu.instance.PressedButtonEvent -= PressedButton;
		ConfirmMenu.instance.HideButtons();
		GameController.instance.interaction.SetBuildMode(false);
		// a building from the builder ends its part of the level up: the game goes on with its GUI, and the
		// rest of what the level unlocks is shown
		if (spawner.buildingType == GhostStructureSpawner.BuildingType.structure && !GameController.instance.interaction.IsEditMode()) {
			MainGUI.instance.RevertVisibleGUI();
			GameController.instance.PauseGame(false);
			MainGUI.instance.CheckUnlockObjects();
		}
		if (GameController.instance.buildingController.activeGhostStructure == this) {
			GameController.instance.buildingController.activeGhostStructure = null;
		}
		Destroy(gameObject);
	}
}
