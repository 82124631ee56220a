/*
 * Moves a sprite along a curve to a target, can spin it on the way, grows it by a further share on
 * arrival and then raises endMoveRoutineEvent. SetupUnlockSprite must run first: it stores the
 * move time and curve distance, calls SetupScaleAbleObject, and records the local position that
 * ResetObject and UpdatePositionBasedOnSprite go back to.
 */
using UnityEngine;
using System;
using System.Collections;

public class Unlock_Sprite : MoveScaleAbleObject {

	public event Action endMoveRoutineEvent;
	public float endScaleIncrease;		// grows this much more as it arrives

	protected float controlPointDistance;
	protected Vector3 setupPosition;

	public SpriteRenderer spriteRenderer {
		get { return GetComponent<SpriteRenderer>(); }
	}

	public void SetupUnlockSprite(float moveTime, float controlPointDistance) {
		this.moveTime = moveTime;
		this.controlPointDistance = controlPointDistance;
		SetupScaleAbleObject();
		setupPosition = transform.localPosition;
	}

	public void MoveTransformCurvedToPosition(Vector3 position) {
		MoveTransformCurvedToPosition(position, controlPointDistance);
	}

	public void MoveTransformCurvedToPosition(Vector3 position, float distance) {
		// The sprite keeps its own z, so only x and y follow the target.
		MoveCurvedToPosition(transform.position, new Vector3(position.x, position.y, transform.position.z), distance, FinishedMoving);
	}

	protected void FinishedMoving() {
		if (endScaleIncrease > 0) {
			// For example, endScaleIncrease 0.2 turns a scale of 1 into 1.2. The current scale is
			// multiplied, so every arrival grows it again until ResetObject restores
			// originalScale.
			transform.localScale *= 1 + endScaleIncrease;
		}
		if (endMoveRoutineEvent != null) {
			endMoveRoutineEvent();
		}
	}

	public void ResetObject() {
		StopAllCoroutines();
		transform.localPosition = setupPosition;
		transform.localRotation = Quaternion.identity;
		transform.localScale = originalScale;
		// a slot that the next screen does not fill shows nothing
		foreach (SpriteRenderer part in GetComponentsInChildren<SpriteRenderer>()) {
			part.sprite = null;
		}
	}

	// spins the given degrees while it moves
	public void RotateObject(float degrees) {
		StartCoroutine(Spin(degrees));
	}

	protected IEnumerator Spin(float degrees) {
		// While t is below 1 the angle is degrees times t, so 90 at t 0.5 gives 45; once t reaches
		// 1 the rotation goes back to identity, not to the full angle.
		return OverTime(moveTime, t => transform.localRotation = t < 1 ? Quaternion.Euler(0, 0, degrees * t) : Quaternion.identity);
	}

	public void SetObjectState(bool state) {
		spriteRenderer.enabled = state;
	}

	public void SetScale(float scale) {
		transform.localScale = originalScale * scale;
	}

	public void SetSprite(Sprite sprite) {
		spriteRenderer.sprite = sprite;
	}

	// centres the sprite on the place it was set up at, whatever its pivot
	public void UpdatePositionBasedOnSprite() {
		if (spriteRenderer.sprite != null) {
			Vector3 offset = Vector3.Scale(spriteRenderer.sprite.bounds.center, transform.localScale);
			transform.localPosition = setupPosition - new Vector3(offset.x, offset.y, 0);
		}
	}
}
