/*
 * A cloud whose verb is Blow. Once Setup runs, clicking it passes Blow and its transform to the
 * letters controller and marks the click used. Each Setup call adds another handler.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class FartCloud : SceneObject {

	public void Setup() {
		VerbInteraction verbInteraction = GetComponent<VerbInteraction>();
		verbInteraction.verbType = VerbumDatabase.Verb.Blow;
		verbInteraction.SetupVerbInteraction();
		GetComponent<Clickable>().interAct += Clicked;
	}

	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		GameController.instance.lettersController.ClickedObjectWithVerb(VerbumDatabase.Verb.Blow, transform);
		used = true;
	}
}
