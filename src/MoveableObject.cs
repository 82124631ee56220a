using UnityEngine;
using System.Collections;

public class MoveableObject : MonoBehaviour {

	public float moveTime = 1f;
	protected Vector3 startPosition;

	protected void SetupMoveableObject() {
		startPosition = transform.position;
	}

	protected void MoveLinearToPosition(Vector3 start, Vector3 end, float time) {
		StartCoroutine(MoveLinearToPositionRoutine(start, end, time));
	}

	protected IEnumerator MoveLinearToPositionRoutine(Vector3 start, Vector3 end, float time) {
		return OverTime(time, t => transform.position = Vector3.Lerp(start, end, t));
	}

	// a quadratic bezier curve from start through the pull of the control point to end
	protected IEnumerator MoveCurvedToPositionRoutine(Vector3 start, Vector3 end, Vector3 controlPoint, float time) {
		return OverTime(time, t => transform.position = (1 - t) * (1 - t) * start + 2 * (1 - t) * t * controlPoint + t * t * end);
	}

	// each frame for the time, the part of it gone from 0 up to 1; 1 at the end
	protected IEnumerator OverTime(float time, System.Action<float> step) {
		for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime) {
			step(elapsed / time);
			yield return null;
		}
		step(1f);
	}

	// the vector at a right angle to the given one, of the given length
	protected Vector3 FindPerpendicularVector(Vector3 vector, float distance) {
		return new Vector3(-vector.y, vector.x, 0).normalized * distance;
	}
}
