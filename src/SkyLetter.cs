/*
 * A draggable letter floating in the sky, whose sound plays when it is picked up. Dropped near
 * unanswered question letters of the running spellword, it answers one with the same text, or the
 * spelling fails if none matches. Dropped elsewhere on an oven, it goes back into that oven, and
 * when floating deletes it automatically the letters controller removes it.
 */
using UnityEngine;

[RequireComponent(typeof(Dragable))]
[RequireComponent(typeof(FloatingInSky))]
public class SkyLetter : Letter {

	public Globals.AreaLevel partOfAreaLevel;
	public float dropDistance = 1f;		// how near a question letter it must be dropped

	public Dragable dragable {
		get { return GetComponent<Dragable>(); }
	}

	public FloatingInSky floatingInSky {
		get { return GetComponent<FloatingInSky>(); }
	}

	void Awake() {
		dragable.StartDragEvent += StartedDragging;
		dragable.StopDragEvent += StoppedDragging;
		floatingInSky.OnAutoDelete += AutoDelete;
	}

	protected void StartedDragging() {
		GameController.instance.lettersController.PlayLetterSound(charType);
	}

	protected void StoppedDragging() {
		Spellword spellword = GameController.instance.lettersController.spellword;
		if (spellword != null && !spellword.finished && spellword.letters != null) {
			var near = spellword.GetUnanswerQuestionLetters().FindAll(q => Vector2.Distance(q.transform.position, transform.position) < dropDistance);
			// Once any question letter is near, the drop counts as an answer attempt and the oven
			// is not checked.
			if (near.Count > 0) {
				QuestionLetter match = near.Find(q => q.letter == letter);
				if (match != null) {
					GameController.instance.lettersController.RemoveLetter(this);
					match.SetAnswered(true);
				} else {
					spellword.FailedSpelling();
				}
				return;
			}
		}
		Oven oven = GameController.instance.ovenController.IsCollidingWithOven(transform.position);
		if (oven != null) {
			oven.RecieveLetter(this);
		}
	}

	void AutoDelete() {
		GameController.instance.lettersController.RemoveLetter(this);
	}

	// comes out of the oven and flies up to its place in the sky
	public void ScaleTransformUpAccesser(Vector3 worldPosition) {
		SetupScaleAbleObject();
		ScaleObjectUp();
		MoveLinearToPosition(transform.position, worldPosition, moveTime);
	}

	public void RemoveLetter() {
		Destroy(gameObject);
	}
}
