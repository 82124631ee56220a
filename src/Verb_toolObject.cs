/*
 * A draggable tool shown beside the object a verb acts on, which counts gestures until the verb's
 * required count is reached. SetupToolObject must be called first: it takes the sprite and
 * animator from VerbumData, hooks the drag events and the exit button, then lets a subclass add
 * its own setup. Subclasses override the drag hooks and call AddToToolCounter. The exit button
 * hides the tool, restores input, GUI and camera, and raises disabledVerbTool.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Dragable))]
public class Verb_toolObject : MonoBehaviour {

	public Action didFingerGestureCallback;
	public Action toolCounterIncreased;
	public Action disabledVerbTool;

	public ExitButton exitButton;
	public Transform affectedTransform;

	protected VerbumData verbumData;
	protected VerbInteraction verbInteraction;
	protected int toolCount;

	public bool isActive { get; protected set; }

	public Animator animator {
		get { return GetComponent<Animator>(); }
	}

	public void SetupToolObject(VerbumData verbumData, VerbInteraction verbInteraction, ExitButton exitButton) {
		this.verbumData = verbumData;
		this.verbInteraction = verbInteraction;
		this.exitButton = exitButton;
		affectedTransform = verbInteraction.transform;

		GetComponent<SpriteRenderer>().sprite = verbumData.sprite;
		animator.runtimeAnimatorController = verbumData.animator;

		Dragable dragable = GetComponent<Dragable>();
		dragable.StartDragEvent += StartedDragging;
		dragable.BeingDraggedEvent += BeingDragged;
		dragable.StopDragEvent += StoppedDragging;
		exitButton.clickable.interAct += PressedExit;

		SetupChildClass();
	}

	protected virtual void SetupChildClass() {
	}

	// shows the tool next to the object, or puts it away
	public virtual void SetToolState(bool b) {
		isActive = b;
		// Showing or hiding restarts the gesture count at zero, so SetToolCount only takes effect
		// when it is called after this.
		toolCount = 0;
		if (b) {
			transform.position = affectedTransform.position + (Vector3)verbumData.offset;
		}
		gameObject.SetActive(b);
		// the tutorial takes the way out away
		if (exitButton != null) {
			exitButton.gameObject.SetActive(b);
		}
	}

	public void SetToolCount(int count) {
		toolCount = count;
	}

	protected void AddToToolCounter() {
		toolCount++;
		if (toolCounterIncreased != null) {
			toolCounterIncreased();
		}
		// This fires on every increase at or past the limit, not just the first: with
		// interactionCounts 3 it fires at counts 3, 4 and so on.
		if (toolCount >= verbumData.interactionCounts && didFingerGestureCallback != null) {
			didFingerGestureCallback();
		}
	}

	protected virtual void StartedDragging() {
	}

	protected virtual void BeingDragged() {
		verbInteraction.ToolBeingDragged();
	}

	protected virtual void StoppedDragging() {
	}

	protected virtual void CheckToolInput() {
	}

	// the player gives up: everything is as it was before the verb
	protected void PressedExit(MouseTouchState mouseTouchState, ref bool used) {
		SetToolState(false);
		Interactable.SetAllowedAll();
		MainGUI.instance.RevertVisibleGUI();
		MainCameraControls.instance.lockCamera = false;
		if (disabledVerbTool != null) {
			disabledVerbTool();
		}
		used = true;
	}

	public void CleanUpTool() {
		if (exitButton != null) {
			Destroy(exitButton.gameObject);
		}
		Destroy(gameObject);
	}
}
