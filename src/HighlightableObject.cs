/*
 * Tints the object's SpriteRenderer in one of three ways, checked each frame in this order:
 * flashing, constant, or lit for a frame by On. On first lighting it saves the renderer's colour
 * and enabled state, and it restores them once nothing keeps it lit.
 */
using UnityEngine;

public class HighlightableObject : MonoBehaviour {


	protected bool constant;
	protected bool flashing;
	protected int onUntilFrame = -1;
	protected Color color = Color.white;
	protected Color flashColor = Color.clear;
	protected float flashTime = 1f;
	protected bool lit;
	protected Color originalColor;
	protected bool originalEnabled;

	protected SpriteRenderer highlightRenderer {
		get { return GetComponent<SpriteRenderer>(); }
	}

	// lit this frame only; call it every frame to keep it lit
	public void On(Color color) {
		this.color = color;
		// The + 1 keeps it lit through the next frame's Update, so a call made after this frame's
		// Update still shows.
		onUntilFrame = Time.frameCount + 1;
	}

	public void ConstantOn(Color color) {
		this.color = color;
		constant = true;
	}

	public void ConstantOff() {
		constant = false;
	}

	public void FlashingOn(Color color, Color flashColor, float flashTime) {
		this.color = color;
		this.flashColor = flashColor;
		this.flashTime = flashTime;
		flashing = true;
	}

	public void FlashingOff() {
		flashing = false;
	}

	void Update() {
		if (flashing) {
			// A triangle wave over 2 × flashTime. With flashTime 1, time 0 gives t = 1 (color),
			// time 1 gives 0 (flashColor), time 0.5 gives 0.5, and at time 2 it is back to color.
			float t = Mathf.Abs(((Time.time / flashTime) % 2f) - 1f);
			Show(Color.Lerp(flashColor, color, t));
		} else if (constant || Time.frameCount <= onUntilFrame) {
			Show(color);
		} else if (lit) {
			lit = false;
			highlightRenderer.color = originalColor;
			highlightRenderer.enabled = originalEnabled;
		}
	}

	// the renderer is put back as it was when the lighting ends
	void Show(Color c) {
		if (!lit) {
			lit = true;
			originalColor = highlightRenderer.color;
			originalEnabled = highlightRenderer.enabled;
		}
		highlightRenderer.enabled = true;
		highlightRenderer.color = c;
	}
}
