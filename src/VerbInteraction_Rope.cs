/*
 * Rope variant that builds its tool when the interaction starts and zooms in. On finish it zooms
 * out and detaches the rope's grabber before the base XP award and tool cleanup.
 */
using UnityEngine;

public class VerbInteraction_Rope : VerbInteraction {

	private Rope _rope;
	public Rope rope {
		get {
			if( _rope == null ) {
				_rope = GetComponent<Rope>();
			}
			return _rope;
		}
	}
	
	protected override void BeforeVerbInteraction() {
		SetupVerbInteraction();
		base.BeforeVerbInteraction();
		ZoomInOnObject();
	}
	
	protected override void AfterVerbInteraction() {
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom );
		
		RemoveRope();
		
		base.AfterVerbInteraction();
	}
	
	protected override void ToolCounterIncreased () {
		
	}
	
	private void RemoveRope() {
		rope.ropeGrapper.SetAttachTo( null );
	}
}
