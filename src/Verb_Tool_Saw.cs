/*
 * Saw tool that counts a stroke each time it crosses the target's x position after first being at
 * least sawThreshold away on the other side. Each stroke plays sawing sounds and spawns wood
 * chips.
 */
using UnityEngine;

public class Verb_Tool_Saw : Verb_toolObject {
	
	protected bool _aboveLeftThresholdLast;
	protected bool _aboveRightThresholdLast;
	
	protected float sawScreenPercentage = 0.05f;	//percentage of the screen sawing includes... ex. 0.10 = 10% of the screen
	public float sawThreshold = 0.25f;
	
	protected override void BeingDragged () {
		base.BeingDragged();
		CheckToolInput();
	}
	
	protected override void SetupChildClass ()
	{
		_aboveLeftThresholdLast = false;
		_aboveRightThresholdLast = false;
		
		sawScreenPercentage = 0.05f;
		sawThreshold = 0.25f;
	}
	
	protected override void CheckToolInput()
	{
		float xOffset = transform.position.x;
		
		// Arming step: being far enough out on one side sets that side's flag and clears the
		// other.
		if( IsToolAboveSawThreshold( xOffset ) ) {
			if( xOffset < affectedTransform.position.x ) {
				if( _aboveLeftThresholdLast == false ) {
					_aboveLeftThresholdLast = true;
					_aboveRightThresholdLast = false;
				}
			}
			else {
				if( _aboveRightThresholdLast == false ) {
					_aboveLeftThresholdLast = false;
					_aboveRightThresholdLast = true;
				}
			}
			
		}
		
		// A stroke completes on crossing to the other side. With threshold 0.25 and target x 0,
		// reaching -0.3 arms the left flag; reaching 0.01 then saws once and clears it, and the
		// right side arms only from 0.25.
		if( _aboveLeftThresholdLast ) {
			if( xOffset > affectedTransform.position.x ) {
				_aboveLeftThresholdLast = false;
				DoSaw();
				Instantiate( WoodChipParticle.prefab, transform.position, Quaternion.Euler( 0, 90, -90 ) );
			}
		}
		else if( _aboveRightThresholdLast ) {
			if( xOffset < affectedTransform.position.x ) {
				_aboveRightThresholdLast = false;
				DoSaw();
				
				Instantiate( WoodChipParticle.prefab, transform.position, Quaternion.Euler( 0, -90, -90 ) );
			}
		}
	}

	
	private void DoSaw() {
		// The "saw" effect starts only when it is not already playing, while "Sawing" plays on
		// every stroke.
		if( AudioController.instance.IsSoundPlaying("saw") == false ) {
			AudioController.instance.PlaySoundEffectNow( "saw" );
		}
		
		AudioController.instance.PlaySoundEffectNow( "Sawing" );
		
		AddToToolCounter(); //increaseXp
	}
	
	protected bool IsToolAboveSawThreshold( float sawObjectXpos ) {
		float offset = 0f;
		
		offset = Mathf.Abs( sawObjectXpos - affectedTransform.position.x );
		
		return offset >= sawThreshold;
	}
	
	
}
