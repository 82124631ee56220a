/*
 * Adds scaling, rotation and a curved move to the moving behaviour. Each runs as a coroutine on
 * OverTime, so it ends exactly on the target value. SetupScaleAbleObject must run before
 * ScaleObjectUp, which grows from zero to the scale recorded there.
 */
using UnityEngine;
using System.Collections;

public class MoveScaleAbleObject : MoveableObject {

	public float scaleTime = 0.3f;
	protected Vector3 originalScale;

	protected void SetupScaleAbleObject() {
		SetupMoveableObject();
		originalScale = transform.localScale;
	}

	// moves along a curve bent by controlPointDistance to the side, then calls back
	protected void MoveCurvedToPosition(Vector3 start, Vector3 end, float controlPointDistance, System.Action callback) {
		StartCoroutine(MoveCurvedToPositionAndCallback(start, end, controlPointDistance, callback));
	}

	IEnumerator MoveCurvedToPositionAndCallback(Vector3 start, Vector3 end, float controlPointDistance, System.Action callback) {
		// The control point is the midpoint pushed sideways by controlPointDistance: from (0,0,0)
		// to (2,0,0) with distance 1 it is (1,-1,0).
		Vector3 controlPoint = (start + end) / 2 + FindPerpendicularVector(start - end, controlPointDistance);
		yield return StartCoroutine(MoveCurvedToPositionRoutine(start, end, controlPoint, moveTime));
		if (callback != null) {
			callback();
		}
	}

	// pops up from nothing to the size it was set up with
	public void ScaleObjectUp() {
		StartCoroutine(ScaleRoutine(Vector3.zero, originalScale, scaleTime));
	}

	public void ScaleObjectDown() {
		ScaleObjectTo(Vector3.zero);
	}

	public void ScaleObjectTo(Vector3 scale) {
		StartCoroutine(ScaleRoutine(transform.localScale, scale, scaleTime));
	}

	protected IEnumerator ScaleRoutine(Vector3 from, Vector3 to, float time) {
		return OverTime(time, t => transform.localScale = Vector3.Lerp(from, to, t));
	}

	// turns to the given euler angles over time
	protected void RotateObjectFromQuaternion(Vector3 eulerAngles, float time) {
		StartCoroutine(RotateRoutine(transform.rotation, Quaternion.Euler(eulerAngles), time));
	}

	IEnumerator RotateRoutine(Quaternion from, Quaternion to, float time) {
		return OverTime(time, t => transform.rotation = Quaternion.Lerp(from, to, t));
	}
}
