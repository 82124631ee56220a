using UnityEngine;

// a touch or the mouse: where it is on the screen and how far it moved since the last frame
public class MouseTouchState {
	public Vector2 position;
	public Vector2 deltaPosition;
}
