/*
 * A clickable rope whose clicks toggle the cut spellword at its position. Cutting counts as under
 * way while a spellword is tied to it or the rope's verb objects report true.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
[RequireComponent(typeof(VerbInteraction_Rope), typeof(BoxCollider2D))]
public class Rope : MonoBehaviour {

	public RopeGrapper ropeGrapper;

	void Awake() {
		GetComponent<VerbInteraction_Rope>().verbType = VerbumDatabase.Verb.Cut;
		GetComponent<Clickable>().interAct += Clicked;
	}

	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		ToggleSpellWord();
		used = true;
	}

	// shows the spellword "cut" at the rope, or takes it away
	public void ToggleSpellWord() {
		GameController.instance.lettersController.ClickedObjectWithVerb(VerbumDatabase.Verb.Cut, transform);
	}

	public bool CuttingInProgress() {
		return GameController.instance.lettersController.IsSpellwordTiedToTransform(transform) || GetComponent<VerbInteraction_Rope>().GetVerbObjectsState();
	}
}
