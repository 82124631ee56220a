/*
 * Cage variant. After the base passive-state notice it zooms in, and it shakes the cage each time
 * the tool counter rises. On finish it zooms out and has the cage controller remove this object
 * before the base awards XP.
 */
using UnityEngine;

public class VerbInteraction_Cage : VerbInteraction {
	
	protected ShakeObject _shakeObject;
	public ShakeObject shakeObject {
		get {
			if( _shakeObject == null ) {
				_shakeObject = GetComponent<ShakeObject>();
			}
			return _shakeObject;
		}
	}
	
	protected override void BeforeVerbInteraction() {
		base.BeforeVerbInteraction();
		ZoomInOnObject();
	}
	
	protected override void AfterVerbInteraction () {
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom );
		GameController.instance.cageController.RemoveCageAccesser( gameObject );
		base.AfterVerbInteraction();
	}
	
	protected override void ToolCounterIncreased () {
		shakeObject.ShakeAccesser();
	}
}
