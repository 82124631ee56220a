/*
 * Easing curves from start to end, with t clamped to 0..1.
 */
using UnityEngine;

public static class Ease {

	public static float QuadInOut(float start, float end, float t) {
		t = Mathf.Clamp01(t) * 2f;
		if (t < 1f) {
			return start + (end - start) / 2f * t * t;
		}
		t -= 1f;
		// In the second half, t = 0.75 becomes 0.5: 0.5 × (0.5 − 2) − 1 = −1.75, so the result is
		// start + 0.875 × (end − start).
		return start - (end - start) / 2f * (t * (t - 2f) - 1f);
	}

	public static float SinOut(float start, float end, float t) {
		return start + (end - start) * Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI / 2f);
	}

	public static float ElasticOut(float start, float end, float t) {
		t = Mathf.Clamp01(t);
		// The ends are returned exactly rather than computed by the formula.
		if (t == 0f || t == 1f) {
			return t == 0f ? start : end;
		}
		float period = 0.3f;
		return start + (end - start) * (Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - period / 4f) * (2f * Mathf.PI) / period) + 1f);
	}
}
