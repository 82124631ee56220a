/*
 * A decoration built from DecorData. SetupDecor copies the sprite, footprint size and verb, and
 * adds a click handler; each call adds one more handler. Clicking a finished decor that has a
 * verb, outside edit mode, hands the verb and its transform to the letters controller. Removal
 * goes through the decor controller.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class Decor : Structure {

	public DecorData decorData;
	public bool placedByPlayer;

	public float easeInTime = 0.5f;

	public VerbInteraction_Decor verbInteraction_decor {
		get { return GetComponent<VerbInteraction_Decor>(); }
	}

	protected override float buildTime {
		get { return decorData.buildTime; }
	}

	protected override StateController.StateControllerType controllerType {
		get { return StateController.StateControllerType.decor; }
	}

	public void SetupDecor(DecorData decorData, bool placedByPlayer) {
		this.decorData = decorData;
		this.placedByPlayer = placedByPlayer;
		spriteRenderer.sprite = decorData.sprite;
		lockToGrid.xSize = decorData.xSize;
		lockToGrid.ySize = decorData.ySize;
		verbInteraction_decor.verbType = decorData.verb;
		verbInteraction_decor.SetupVerbInteraction();
		GetComponent<Clickable>().interAct += Clicked;
	}

	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		// While under construction, without a verb, or in edit mode, the click returns without
		// marking it used.
		if (state != StructureState.StructureNormal || decorData.verb == VerbumDatabase.Verb.none || GameController.instance.interaction.IsEditMode()) {
			return;
		}
		GameController.instance.lettersController.ClickedObjectWithVerb(decorData.verb, transform);
		used = true;
	}

	// grows up from nothing, then calls back
	public void EaseInAccesser(System.Action callback = null) {
		StartCoroutine(PopUp(easeInTime, callback));
	}

	public override void DestroyStructure() {
		// Removal is handed to the decor controller rather than done here.
		GameController.instance.decorController.RemoveDecorAccesser(this);
	}
}
