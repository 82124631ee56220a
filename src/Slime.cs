/*
 * A slime tile that joins its neighbours, with a sprite chosen by how many connections it has.
 * Once the clean verb is unlocked, a click starts the clean spellword; until then it raises
 * ClickedSlimeEvent. Either way the click is used up.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Clickable))]
public class Slime : ConnectStructure
{

	public event System.Action<Slime> ClickedSlimeEvent;

	public List<Sprite> shapeSprites = new List<Sprite>();		// by number of connections

	protected override StateController.StateControllerType controllerType
	{
		get { return StateController.StateControllerType.slime; }
	}

	void Awake()
	{
		GetComponent<Clickable>().interAct += Clicked;
		GetComponent<VerbInteraction_Slime>().verbType = VerbumDatabase.Verb.Clean;
	}

	// before the player can spell "clean", a click wipes the slime away
	protected void Clicked(MouseTouchState mouseTouchState, ref bool used)
	{
		VerbumData clean = GameController.instance.verbumDatabase.GetVerbum(VerbumDatabase.Verb.Clean);
		if (clean != null && clean.unlocked)
		{
			GameController.instance.lettersController.ClickedObjectWithVerb(VerbumDatabase.Verb.Clean, transform);
		}
		else if (ClickedSlimeEvent != null)
		{
			ClickedSlimeEvent(this);
		}
		used = true;
	}

	public List<Slime> GetNeighbourSlime()
	{
		return GetNeighbours().ConvertAll(c => (Slime)c);
	}

	protected override void UpdateShapeSprite()
	{
		// With at least as many connections as sprites listed, the current sprite is kept; for
		// example, four sprites cover zero to three connections.
		if (numberOfConnections < shapeSprites.Count)
		{
			spriteRenderer.sprite = shapeSprites[numberOfConnections];
		}
	}

	// lets the tile go before the slime is destroyed
	public void RemoveConnectedObject()
	{
		// Clears the tile only if it still points at this slime, so another structure there is
		// left alone.
		if (connectedTile != null && connectedTile.connectStructure == this)
		{
			connectedTile.connectStructure = null;
		}
	}

	public override void DestroyStructure()
	{
		GameController.instance.slimeController.RemoveSlimeAccesser(this);
	}
}
