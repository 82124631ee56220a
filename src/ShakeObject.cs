/*
 * Shakes the object sideways in a sine wave for shakeTime seconds, then puts it back; a call made
 * during a shake is ignored.
 */
using UnityEngine;
using System.Collections;

public class ShakeObject : MonoBehaviour {

	public float shakeTime = 0.3f;
	public float shakeDistance = 0.1f;
	public float shakeSpeed = 50f;

	protected bool shaking;

	public void ShakeAccesser() {
		if (!shaking) {
			StartCoroutine(Shake());
		}
	}

	protected IEnumerator Shake() {
		shaking = true;
		Vector3 startPosition = transform.localPosition;
		float endTime = Time.time + shakeTime;
		while (Time.time < endTime) {
			transform.localPosition = startPosition + new Vector3(Mathf.Sin(Time.time * shakeSpeed) * shakeDistance, 0, 0);
			yield return null;
		}
		// Restores the start position, so the shake leaves no drift.
		transform.localPosition = startPosition;
		shaking = false;
	}
}
