/*
 * A cage holding a citizen, opened with a verb; a click hands the cage's verb and position to the
 * letters controller.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class Cage : SceneObject {

	public VerbumDatabase.Verb verb = VerbumDatabase.Verb.Break;
	public CitizenData citizenInCageData;

	public VerbInteraction verbInteraction {
		get { return GetComponent<VerbInteraction>(); }
	}

	/// <summary>
	/// The verb type is set before SetupVerbInteraction, which has to see it.
	/// </summary>
	public void SetupCage(CitizenData citizenData) {
		citizenInCageData = citizenData;
		GetComponentInChildren<CageCitizen>().SetupCageCitizen(citizenData);
		verbInteraction.verbType = verb;
		verbInteraction.SetupVerbInteraction();
		GetComponent<Clickable>().interAct += Clicked;
	}

	/// <summary>
	/// Marks the click as used.
	/// </summary>
	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		GameController.instance.lettersController.ClickedObjectWithVerb(verb, transform);
		used = true;
	}

	// lets go of its click before the controller frees the citizen
	public void Cleanup() {
		GetComponent<Clickable>().interAct -= Clicked;
	}
}
