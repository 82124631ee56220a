/*
 * Hammer tool that counts hits in two ways. A tap triggers the active animation, and HammerHitRock
 * plays a hit sound, counts and returns to passive. CheckToolInput counts a swing that leaves and
 * re-enters the break radius.
 */
using UnityEngine;

public class Verb_Tool_Hammer : Verb_toolObject {
	
	protected override void SetupChildClass ()
	{
		_leftBreakRadius = false;
		breakRadius = 0.45f;
	}
		
	protected override void StartedDragging () {
		base.StartedDragging();
		
		TappedHammer();
	}
	
	protected override void BeingDragged () {
		
	}
	
	protected override void StoppedDragging () {
		base.StoppedDragging();
	}

	public float breakRadius;
	protected bool _leftBreakRadius;
	
	#region response functions
	protected void TappedHammer() {
		animator.SetTrigger( "hammer_active" );
	}
	
	public void HammerHitRock() {
		
		AudioController.instance.PlaySoundEffectNow( "Hammer Banking (Singal Hit)" );
		
		AddToToolCounter();
		
		animator.SetTrigger( "hammer_passive" );
	}
	protected override void CheckToolInput() {
		//tool must first go outside of breakRadius before it can break
		if( _leftBreakRadius ) {
			// Re-entry needs 0.1 less than the exit radius. With breakRadius 0.45, the tool must
			// pass beyond 0.45 and then come within 0.35, so jitter at the edge does not count
			// twice.
			if( Vector2.Distance( transform.position, affectedTransform.position ) < breakRadius - 0.1f ) {
				_leftBreakRadius = false;
				AddToToolCounter();
			}
		}
		else {
			if( Vector2.Distance( transform.position, affectedTransform.position ) > breakRadius ) {
				_leftBreakRadius = true;
			}
		}
	}
	#endregion
}
