/*
 * A GUI object that pops in by scaling up when shown and simply turns off when hidden. Its
 * accessors look up the sibling components on every call. ShowGUIObject runs the scale setup the
 * first time, while originalScale is still zero, so that the scale-up has a size to return to.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class AnimatedClickableGUIObject : MoveScaleAbleObject {

	public Clickable clickable {
		get { return GetComponent<Clickable>(); }
	}

	public Animator animator {
		get { return GetComponent<Animator>(); }
	}

	public SpriteRenderer spriteRenderer {
		get { return GetComponent<SpriteRenderer>(); }
	}

	public void ShowGUIObject() {
		if (originalScale == Vector3.zero) {
			SetupScaleAbleObject();
		}
		gameObject.SetActive(true);
		ScaleObjectUp();
	}

	public void HideGUIObject() {
		gameObject.SetActive(false);
	}
}
