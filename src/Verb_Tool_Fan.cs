/*
 * Fan tool. While a drag lasts, a coroutine checks every 0.3 seconds and adds to the tool counter
 * when the fan is near the target.
 */
using UnityEngine;
using System.Collections;

public class Verb_Tool_Fan : Verb_toolObject {
	
	protected override void StartedDragging () {
		base.StartedDragging();
		isDragging = true;
		
		
		// Stopping by name first keeps only one DoFan loop running across repeated drag starts.
		StopCoroutine( "DoFan" );
		StartCoroutine( "DoFan" );
	}
	
	bool isDragging = false;
	protected override void BeingDragged () {
		base.BeingDragged ();
		
	}
	
	protected override void StoppedDragging () {
		base.StoppedDragging ();
		isDragging = false;
	}
	
	public override void SetToolState (bool b)
	{
		base.SetToolState (b);
	}
	
	protected override void SetupChildClass ()
	{
		
	}
	
	protected override void CheckToolInput()
	{
		
	}
	
	IEnumerator DoFan() {
		while( isDragging ) {
			// The fan's position minus its rendered size is compared in x and y only, and a count
			// needs a distance under 3 units.
			if( Vector2.Distance( transform.position - renderer.bounds.size, affectedTransform.position ) < 3f ) {
				AddToToolCounter();	
			}
			yield return new WaitForSeconds( 0.3f );
		}
	}
}
