/*
 * A road tile that takes its sprite from its road data. As its connections change, it swaps to the
 * road piece that matches them, and its removal goes through the road controller.
 */
using UnityEngine;

public class Road : ConnectStructure
{

	public RoadData roadData;

	protected override StateController.StateControllerType controllerType
	{
		get { return StateController.StateControllerType.road; }
	}

	public void SetupRoadData(RoadData roadData, GridTile gridTile, bool animate)
	{
		this.roadData = roadData;
		connectedTile = gridTile;
		spriteRenderer.sprite = roadData.sprite;
		if (animate)
		{
			StartCoroutine(PopUp(0.5f, null));
		}
	}

	// the road piece that joins on the same sides, if the road data has one
	protected override void UpdateShapeSprite()
	{
		if (roadData == null || roadData.roadPieces == null)
		{
			return;
		}
		// connections holds north-east, north-west, south-east and south-west in that order; with
		// no matching piece the sprite stays as it is.
		ConnectionPiece piece = roadData.roadPieces.Find(p => p.northEast == connections[0] && p.northWest == connections[1] && p.southEast == connections[2] && p.southWest == connections[3]);
		if (piece != null)
		{
			spriteRenderer.sprite = piece.sprite;
		}
	}

	public override void DestroyStructure()
	{
		GameController.instance.roadController.RemoveRoadAccesser(this);
	}
}
