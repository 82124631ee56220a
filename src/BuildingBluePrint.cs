/*
 * Shows a structure's blueprint at a start point for unfoldTime, then hides it and asks the
 * building controller for a ghost structure at the world point under the middle of the screen.
 */
using UnityEngine;
using System.Collections;

public class BuildingBluePrint : MonoBehaviour {

	public float unfoldTime = 1f;

	public void StartCoroutineAccesser(StructureData structureData, Vector3 startPosition) {
		StartCoroutine(Unfold(structureData, startPosition));
	}

	protected IEnumerator Unfold(StructureData structureData, Vector3 startPosition) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = structureData.bluePrintSprite;
		spriteRenderer.enabled = true;
		transform.position = startPosition;
		yield return new WaitForSeconds(unfoldTime);
		spriteRenderer.enabled = false;
		Vector3 center = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f));
		GameController.instance.buildingController.NewGhostStructure(structureData, GhostStructureSpawner.BuildingType.structure, center);
	}
}
