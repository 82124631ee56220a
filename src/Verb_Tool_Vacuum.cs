/*
 * Vacuum tool. While dragged, it removes any slime found on the grid tile under its impact point
 * and advances its animation for each slime. It counts once the animation returns to idle, or when
 * the drag ends mid-animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Verb_Tool_Vacuum : Verb_toolObject {
	
	List<Slime> slimesToDelete;
	Vector3 impactPointOffset = new Vector3( -0.5f, -0.5f, 0f );
	
	protected override void SetupChildClass()
	{
		slimesToDelete = new List<Slime>();
	}
	
	protected override void StartedDragging () {
		base.StartedDragging();
		
		animator.SetTrigger( "Start" );
	}
	
	protected override void BeingDragged () {
		base.BeingDragged();
		
		CleanSlime();
		if( animator.GetCurrentAnimatorStateInfo(0).IsTag( "Idle" ) ) {
			Finished();
		}
	}
	
	private void CleanSlime() {
		
		// The tile is sampled half a unit left and half a unit down from the tool's position.
		GridTile gridTile = TheGrid.instance.GetTileAtWorldPosition( transform.position + impactPointOffset );
		if( gridTile != null && gridTile.connectStructure != null  ) {
			Slime slime = gridTile.connectStructure.GetComponent<Slime>();
			if( slime != null && !slimesToDelete.Contains( slime ) ) {
				AudioController.instance.PlaySoundEffectNow( "Vacuum up Slime" );
				GameController.instance.slimeController.RemoveSlimeAccesser( slime );
				animator.SetTrigger( "Advance" );
			}
		}
	}
	
	private void Finished() {
		GameController.instance.progressionSystem.AddXpAndParticles( transform.position );
		AddToToolCounter();
	}
	
	protected override void StoppedDragging () {
		base.StoppedDragging();
		
		// Letting go mid-animation still completes the task, unless the animator is in a state
		// tagged "Empty".
		if( animator.GetCurrentAnimatorStateInfo(0).IsTag( "Empty" ) == false ) {
			Finished();
		}
	}
}
