/*
 * Slime variant that creates its tool when the interaction starts, then zooms in.
 */
using UnityEngine;

public class VerbInteraction_Slime : VerbInteraction {
	
	private Slime _slime;
	public Slime slime {
		get {
			if( _slime == null ) {
				_slime = GetComponent<Slime>();
			}
			return _slime;
		}
	}
	
	protected override void BeforeVerbInteraction () {
		SetupVerbInteraction();
		base.BeforeVerbInteraction();
		ZoomInOnObject();
	}
	
	/// <summary>
	/// Does not call the base, so no XP is awarded and didVerbInteractionCallback is kept; only the
	/// zoom-out and the tool cleanup run.
	/// </summary>
	protected override void AfterVerbInteraction () {
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom );
		
		if( toolObject != null ) {
			SetVerbObjectsState( false );
			toolObject.CleanUpTool();
		}
	}
	
	protected override void ToolCounterIncreased () {
	}
}
