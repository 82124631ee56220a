/*
 * Scissors tool: each drag start plays the cut sound and adds one to the tool counter; drag
 * updates do nothing.
 */
using UnityEngine;

public class Verb_Tool_Scissors : Verb_toolObject {

	protected override void SetupChildClass ()
	{
		base.SetupChildClass ();
	}
		
	protected override void StartedDragging () {
		base.StartedDragging();
		
		ScissorsCutRope( );
	}
	
	protected override void BeingDragged () {
	}
	
	protected override void StoppedDragging () {
		base.StoppedDragging();
	}
	
	#region response functions
	protected void TappedScissors() {
		
	}
	
	public void ScissorsCutRope() {
		
		AudioController.instance.PlaySoundEffectNow( "Cut Rope" );
		
		AddToToolCounter(); //added experience;
	}
	#endregion
}
