using UnityEngine;

public class Clickable : Interactable {
	
	public event InteractFunction interAct;
	
	/*
	 * Returns true if it is an allowed interaction - and invokes the interact event
	 */
	public bool OnClick(MouseTouchState mouseTouchState){
		
		// A disabled Clickable or a disallowed interaction reports the click as unused.
		if (!interactionIsAllowed() || !enabled){
			return false;
		}
		
		if (interAct != null){
			bool used = false;
			interAct(mouseTouchState, ref used);
			// Handlers set used through the ref; with no handlers the click counts as unused.
			return used;
		}
		return false;
	}
}
