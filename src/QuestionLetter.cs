/*
 * A letter slot in a spellword that shows its full sprite, its outline or a question mark until it
 * is answered, and its full sprite once it is answered. SetAnswered and SetGreyScale both redraw
 * through ShowLetter, and marking it answered also raises setQuestionLetterAnswer.
 */
using UnityEngine;
using System;

public class QuestionLetter : Letter {

	public event Action setQuestionLetterAnswer;

	public Sprite questionMarkSprite;
	public bool answered { get; protected set; }

	/// <summary>
	/// Defaults to full, so a letter set up without SetGreyScale is shown plainly.
	/// </summary>
	protected letterOutlineVisibility visibility = letterOutlineVisibility.full;

	public void SetupQuestionLetter() {
		SetupScaleAbleObject();
		ShowLetter();
	}

	public void SetAnswered(bool state) {
		answered = state;
		ShowLetter();
		if (answered && setQuestionLetterAnswer != null) {
			setQuestionLetterAnswer();
		}
	}

	// how much of the letter shows before it is answered
	public void SetGreyScale(letterOutlineVisibility visibility) {
		this.visibility = visibility;
		ShowLetter();
	}

	protected void ShowLetter() {
		LetterData letterData = GameController.instance.letterDatabase.GetLetterDataFromType(charType);
		if (spriteRenderer == null || letterData == null) {
			return;
		}
		if (answered || visibility == letterOutlineVisibility.full) {
			spriteRenderer.sprite = letterData.sprite;
		} else if (visibility == letterOutlineVisibility.outline) {
			spriteRenderer.sprite = letterData.outLineSprite;
		} else {
			spriteRenderer.sprite = questionMarkSprite;
		}
	}

	// goes into the structure the word was spelled for, and shrinks away
	public void ScaleTransformDownAccesser(Vector2 position) {
		ScaleObjectDown();
		// Keeps its own depth and moves only in x and y.
		MoveLinearToPosition(transform.position, new Vector3(position.x, position.y, transform.position.z), moveTime);
	}
}
