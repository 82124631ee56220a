/*
 * Turns the left mouse button into touches each frame. On a press, the topmost Interactable under
 * it is clicked or starts a drag; otherwise the camera pans. While the button is held, the drag or
 * pan follows the pointer; on release, the drag stops and the state is cleared. It also holds the
 * build and edit mode flags that other code checks, and scrolls the camera while something is
 * dragged near a screen edge.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Interaction : MonoBehaviour {

	public float scrollBorder = 0.1f;		// part of the screen at each edge where dragging scrolls the camera
	public float scrollSpeed = 5f;

	protected bool buildMode;
	protected bool editMode;

	/// <summary>
	/// touch is null between presses, so it marks whether a press is in progress.
	/// </summary>
	MouseTouchState touch;
	Dragable dragged;
	bool panning;

	public bool IsBuildMode() {
		return buildMode;
	}

	public void SetBuildMode(bool state) {
		buildMode = state;
	}

	public bool IsEditMode() {
		return editMode;
	}

	public void SetEditMode(bool state) {
		editMode = state;
	}

	void Update() {
		Vector2 mousePosition = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			touch = new MouseTouchState() { position = mousePosition };
			TouchBegan();
		} else if (touch != null && Input.GetMouseButton(0)) {
			// deltaPosition is the movement since the last frame: from (100, 200) to (110, 195)
			// gives (10, −5).
			touch = new MouseTouchState() { position = mousePosition, deltaPosition = mousePosition - touch.position };
			if (dragged != null) {
				dragged.Drag(touch);
			} else if (panning) {
				PanCamera(touch.deltaPosition);
			}
		} else if (touch != null) {
			if (dragged != null) {
				dragged.StopDrag();
			}
			touch = null;
			dragged = null;
			panning = false;
		}
	}

	// the topmost Interactable under the touch takes it: what the camera drawn last shows, the GUI before the town
	void TouchBegan() {
		foreach (Interactable interactable in InteractablesAt(touch.position)) {
			Clickable clickable = interactable as Clickable;
			// If OnClick returns false, the next Interactable down the list gets its chance.
			if (clickable != null && clickable.OnClick(touch)) {
				return;
			}
			Dragable dragable = interactable as Dragable;
			if (dragable != null && dragable.StartDrag(touch)) {
				dragged = dragable;
				return;
			}
		}
		// Nothing took the touch, so moving the pointer pans the camera.
		panning = true;
	}

	List<Interactable> InteractablesAt(Vector2 screenPoint) {
		List<Interactable> hits = new List<Interactable>();
		foreach (Interactable interactable in FindInteractables()) {
			Collider2D collider = interactable.collider2D;
			// Each object is tested at the same screen point in its own camera's world, so GUI and
			// town objects can both be hit.
			if (interactable.enabled && collider != null && collider.enabled
			    && collider.OverlapPoint(HelperFunctions.ScreenPointToWorldPosition(screenPoint, 0f, interactable.viewCamera))) {
				hits.Add(interactable);
			}
		}
		// Higher camera depth comes first, since that camera draws on top; then smaller z. A GUI
		// button on a camera of depth 1 comes before a town object on depth 0.
		return hits.OrderByDescending(i => i.viewCamera.depth).ThenBy(i => i.transform.position.z).ToList();
	}

	static IEnumerable<Interactable> FindInteractables() {
		// Searches every Collider2D in the scene on each press; an object with several
		// Interactable components yields each one.
		foreach (Collider2D collider in FindObjectsOfType<Collider2D>()) {
			foreach (Interactable interactable in collider.GetComponents<Interactable>()) {
				yield return interactable;
			}
		}
	}

	void PanCamera(Vector2 screenDelta) {
		MainCameraControls cameraControls = MainCameraControls.instance;
		// A locked camera ignores panning.
		if (cameraControls.lockCamera) {
			return;
		}
		Vector2 worldDelta = HelperFunctions.ScreenDistanceToWorldDistance(screenDelta);
		// Moves the camera against the drag by twice the world distance, passed through
		// ConstrainPoint.
		cameraControls.transform.position = cameraControls.ConstrainPoint(cameraControls.transform.position - (Vector3)worldDelta * 2f);
	}

	// scrolls the camera while something is dragged near the edge of the screen
	public void CheckForScrollOnDrag(MouseTouchState mouseTouchState) {
		MainCameraControls cameraControls = MainCameraControls.instance;
		if (cameraControls.lockCamera) {
			return;
		}
		Vector2 normalized = HelperFunctions.ScreenPointToNormalizedScreenPoint(mouseTouchState.position);
		Vector3 direction = Vector3.zero;
		// With scrollBorder 0.1, a touch at x 0.05 scrolls left and one at 0.95 scrolls right; in
		// a corner both axes scroll.
		if (normalized.x < scrollBorder) direction.x = -1;
		if (normalized.x > 1 - scrollBorder) direction.x = 1;
		if (normalized.y < scrollBorder) direction.y = -1;
		if (normalized.y > 1 - scrollBorder) direction.y = 1;
		if (direction != Vector3.zero) {
			// Scaled by deltaTime, so scrolling runs at scrollSpeed per second for as long as this
			// is called each frame.
			cameraControls.transform.position = cameraControls.ConstrainPoint(cameraControls.transform.position + direction * scrollSpeed * Time.deltaTime);
		}
	}
}
