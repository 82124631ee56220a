/*
 * Needle tool that, on every drag update, turns relative to the target and counts a pop while
 * within popDistance.
 */
using UnityEngine;

public class Verb_Tool_Needle : Verb_toolObject {
	
	private float popDistance = 1.4f;
	
	protected override void BeingDragged () {
		base.BeingDragged();
		
		CheckToolInput();
	}
	
	protected override void SetupChildClass ()
	{
		
	}
	
	protected override void CheckToolInput ()
	{
		float angleRadians = Mathf.Atan2(transform.position.y-affectedTransform.position.y,transform.position.x-affectedTransform.position.x);
		float angleDegree = angleRadians * Mathf.Rad2Deg;
		// Atan2 gives the angle from the target to the needle; a needle directly right of the
		// target gets 0°, which becomes a 45° rotation.
		transform.localRotation = Quaternion.Euler( 0f, 0f, angleDegree + 45f );
		
		float distance = Vector2.Distance( transform.position, affectedTransform.position );
		
		// Every drag update inside 1.4 units plays the sound and counts again.
		if( distance < popDistance ) {
			AudioController.instance.PlaySoundEffectNow( "Popping Bubble" );
			AddToToolCounter();
		}
	}
}
