/*
 * Base component for an object the player acts on with a verb tool. SetupVerbInteraction builds a
 * tool object for verbType and subscribes to its events. InitThisVerbInteraction narrows input to
 * the lower GUI, hides the GUI, locks the camera and runs BeforeVerbInteraction, where subclasses
 * usually zoom in; the zoom callback then shows the tool. When the tool reports a finished
 * gesture, DidVerbInteraction restores input, GUI and camera, and AfterVerbInteraction awards XP
 * and cleans up the tool.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class VerbInteraction : MonoBehaviour {
	public System.Action<Structure.StructureState> updateStructureState;
	public System.Action didVerbInteractionCallback;
	
	public VerbumDatabase.Verb verbType {
		get;
		set;
	}
	
	protected VerbumData _verbumData {
		get {
			// The data is looked up from the database on every read, so it follows any change to
			// verbType.
			return GameController.instance.verbumDatabase.GetVerbum( verbType );
		}
	}
	
	protected Verb_toolObject _toolObject;
	public Verb_toolObject toolObject {
		get 
		{
			return _toolObject;
		}
		set
		{
			_toolObject = value;
		}
	}
	
	public void SetupVerbInteraction() {
		
		SetupTool();
		
		if( toolObject != null ) {
			toolObject.didFingerGestureCallback += DidVerbInteraction;
			toolObject.toolCounterIncreased += ToolCounterIncreased;
			toolObject.disabledVerbTool += DisabledTool;
			// The tool starts hidden; FinishedZoomCallback shows it once the camera zoom ends.
			SetVerbObjectsState( false );
		}
	}
	
	//this function must be overriden by verbs that use a booster to acknowledge that they are being dragged
	public virtual void ToolBeingDragged() {
		
	}
	
	protected virtual void SetupTool() {
		if( verbType == VerbumDatabase.Verb.none ) {
			return;
		}
		// Each call instantiates a fresh tool and exit button, and the exit button is created even
		// when no tool component results.
		GameObject toolObjectGO = Instantiate( GameController.instance.verbumDatabase.verbToolObject ) as GameObject;
		toolObject = SetupVerbTool( ref toolObjectGO );
		GameObject exitButton = Instantiate( GameController.instance.verbumDatabase.exitButton ) as GameObject;
		if( toolObject != null ) {
			toolObject.SetupToolObject( _verbumData, this, exitButton.GetComponent<ExitButton>() );
		}
		else {
			Debug.LogWarning( "Remember to setup toolObject" );
		}
	}
	
	/*
	 * 	This function must be called by all verb associates
	 */	
	public void InitThisVerbInteraction() {
		
		//allows objects to be click/touchable
		Interactable.SetAllowedNone();
		Interactable.AddAllowed( Interactable.Position.LowerGUI );
		
		//update GUI so that it doesn't overlap with the verbTool
		MainGUI.instance.RememberVisibleGUI();
		MainGUI.instance.HideGUI();
		
		MainCameraControls.instance.lockCamera = true;
		
		// This runs last, so subclass hooks see input, GUI and camera already locked.
		BeforeVerbInteraction();
	}
	
	//override this function if the child class needs to do stuff before the gameplay occurs
	protected virtual void BeforeVerbInteraction() {
		if( updateStructureState != null ) {
			updateStructureState( Structure.StructureState.StructurePassive );	
		}
	}
	
	
	public virtual void DisabledTool() {
		if( GetComponent<Structure>() != null ) {
			GetComponent<Structure>().SetState( Structure.StructureState.StructureNormal );
		}
	}
	
	public void DidVerbInteraction() {
		
		//resume normal behaviour
		Interactable.SetAllowedAll();
		MainGUI.instance.RevertVisibleGUI();
		
		MainCameraControls.instance.lockCamera = false;
		
		AfterVerbInteraction();
	}
	
	//this function is called after verb interaction has finished - ie user has exited gameplay
	protected virtual void AfterVerbInteraction() {
		// The callback is handed to the XP award and then cleared, so a later interaction does not
		// reuse it.
		AddXp( didVerbInteractionCallback );
		didVerbInteractionCallback = null;
		
		if( toolObject != null ) {
			SetVerbObjectsState( false );
			toolObject.CleanUpTool();
		}
	}
	
	protected virtual void ToolCounterIncreased() {
		
	}
	
	public void SetVerbObjectsState( bool b ) {
		// Requires toolObject to be set; the flag and the tool's own state are kept in step.
		verbObjectsState = b;
		toolObject.SetToolState( b );
	}
	
	protected bool verbObjectsState;
	public bool GetVerbObjectsState( ) {
		return verbObjectsState;
	}
	
	protected Verb_toolObject SetupVerbTool( ref GameObject go ) {
		// Adds the tool component that matches verbType. For none or an unlisted verb nothing is
		// added, so the result is whatever Verb_toolObject the instance already carries.
		switch( verbType ) {
		case VerbumDatabase.Verb.Break:
			go.AddComponent<Verb_Tool_Hammer>();
			break;
		case VerbumDatabase.Verb.Cut:
			go.AddComponent<Verb_Tool_Scissors>();
			break;
		case VerbumDatabase.Verb.Saw:
			go.AddComponent<Verb_Tool_Saw>();
			break;
		case VerbumDatabase.Verb.Clean:
			go.AddComponent<Verb_Tool_Vacuum>();
			break;
		case VerbumDatabase.Verb.Blow:
			go.AddComponent<Verb_Tool_Fan>();
			break;
		case VerbumDatabase.Verb.Pop:
			go.AddComponent<Verb_Tool_Needle>();
			break;
		case VerbumDatabase.Verb.none:
			Debug.LogError( "verbType set as none, this function should not be called" );
			break;
		default:
			Debug.LogWarning( string.Format("case invalid. Was set to {0}", verbType ) );
			break;
		}
		return go.GetComponent<Verb_toolObject>();
	}
	
	public virtual void ZoomInOnObject() {
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.minZoom );
		MainCameraControls.instance.LerpCameraToPositionAccesser( transform.position, true, FinishedZoomCallback );
	}
	
	protected void FinishedZoomCallback( ) {
		SetVerbObjectsState( true );
	}
	
	protected void AddXp( ) {
		AddXp( null );
	}
	
	protected void AddXp( System.Action callback ) {
		// XP appears at the centre of the rendered bounds when a renderer exists, otherwise at the
		// transform's position.
		if( renderer != null ) {
			AddXp( renderer.bounds.center, callback );
		}
		else {
			AddXp( transform.position, callback );
		}
	}
	
	protected void AddXp( Vector3 position ) {
		AddXp( position, null );
	}
	
	protected void AddXp( Vector3 position, System.Action callback ) {
		GameController.instance.progressionSystem.AddXpAndParticles(position, callback );
	}
}
