/*
 * Fart-cage variant. It zooms in after the base passive notice, and on finish zooms out and
 * removes this object through its controller before the base cleanup. Counter increases do
 * nothing.
 */
using UnityEngine;

public class VerbInteraction_FartCage : VerbInteraction {
	
	protected override void BeforeVerbInteraction () {
		base.BeforeVerbInteraction();
		ZoomInOnObject();
	}
	
	protected override void AfterVerbInteraction () {
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom );
		GameController.instance.fartCageController.RemoveFartCageAccesser( gameObject );
		base.AfterVerbInteraction();
	}
	
	protected override void ToolCounterIncreased () {
		
	}
}
