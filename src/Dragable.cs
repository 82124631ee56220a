/*
 * An Interactable that follows a touch. Interaction calls StartDrag, then Drag on each frame the
 * button is held, then StopDrag. Each step raises its event.
 */
using UnityEngine;
using System;

public class Dragable : Interactable {

	public event Action StartDragEvent;
	public event Action BeingDraggedEvent;
	public event Action StopDragEvent;

	public Vector3 draggablePosition { get; private set; }

	protected bool beingDragged;
	protected MouseTouchState mouseTouch = new MouseTouchState();

	public bool BeingDragged() {
		return beingDragged;
	}

	public MouseTouchState GetMouseTouch() {
		return mouseTouch;
	}

	// called by Interaction when a touch takes hold of it; false if it may not be dragged now
	public bool StartDrag(MouseTouchState mouseTouchState) {
		if (!enabled || !interactionIsAllowed()) {
			return false;
		}
		beingDragged = true;
		mouseTouch = mouseTouchState;
		// The position is stored before StartDragEvent, so listeners read the current touch.
		draggablePosition = TouchWorldPosition();
		if (StartDragEvent != null) {
			StartDragEvent();
		}
		return true;
	}

	public void Drag(MouseTouchState mouseTouchState) {
		mouseTouch = mouseTouchState;
		draggablePosition = TouchWorldPosition();
		// Keeps the object's own z, so dragging does not change its depth.
		transform.position = new Vector3(draggablePosition.x, draggablePosition.y, transform.position.z);
		if (BeingDraggedEvent != null) {
			BeingDraggedEvent();
		}
	}

	public void StopDrag() {
		beingDragged = false;
		if (StopDragEvent != null) {
			StopDragEvent();
		}
	}

	Vector3 TouchWorldPosition() {
		// Converts at the object's z using the camera of its layer, so GUI objects follow the
		// touch on the GUI camera.
		return HelperFunctions.ScreenPointToWorldPosition(mouseTouch.position, transform.position.z, viewCamera);
	}
}
