/*
 * Carries a pointer position and a delta position to click handlers.
 */
using UnityEngine;

public class MouseTouchState {
	public Vector2 position;
	public Vector2 deltaPosition;
}
