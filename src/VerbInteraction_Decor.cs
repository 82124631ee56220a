/*
 * Decor variant. It zooms in and shakes on each counter increase. On finish it zooms out and
 * removes the Decor through its controller before the base cleanup.
 */
using UnityEngine;

public class VerbInteraction_Decor : VerbInteraction {
	
	protected ShakeObject _shakeObject;
	public ShakeObject shakeObject {
		get {
			if( _shakeObject == null ) {
				_shakeObject = GetComponent<ShakeObject>();
			}
			return _shakeObject;
		}
	}
	
	protected Decor _decor;
	public Decor decor {
		get {
			if( _decor == null ) {
				_decor = GetComponent<Decor>();
			}
			return _decor;
		}
	}
	
	protected override void BeforeVerbInteraction() {
		// Does not call the base, so updateStructureState is never invoked; the Decor component is
		// set passive directly instead.
		ZoomInOnObject();
		decor.SetState( Structure.StructureState.StructurePassive );
	}
	
	protected override void AfterVerbInteraction () {
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom );
		GameController.instance.decorController.RemoveDecorAccesser( decor );
		
		base.AfterVerbInteraction();
	}
	
	protected override void ToolCounterIncreased () {
		shakeObject.ShakeAccesser();
	}
}
