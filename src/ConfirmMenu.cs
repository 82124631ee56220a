/*
 * A scene singleton with confirm and cancel buttons that pass their answer to whatever has
 * subscribed to PressedButtonEvent. The buttons start hidden. A caller subscribes, then shows
 * them, and on the answer unsubscribes and hides them.
 */
using UnityEngine;
using System;

public class ConfirmMenu : MonoBehaviour {

	public enum Status {
		STATUS_CONFIRM,
		STATUS_CANCEL
	}

	static ConfirmMenu _instance;
	public static ConfirmMenu instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(ConfirmMenu)) as ConfirmMenu;
			}
			return _instance;
		}
	}

	public event Action<Status> PressedButtonEvent;

	public Clickable confirmButton;
	public Clickable cancelButton;

	void Awake() {
		// Both handlers mark the touch as used once they have passed on the answer.
		confirmButton.interAct += (MouseTouchState m, ref bool used) => { ButtonClicked(Status.STATUS_CONFIRM); used = true; };
		cancelButton.interAct += (MouseTouchState m, ref bool used) => { ButtonClicked(Status.STATUS_CANCEL); used = true; };
		HideButtons();
	}

	// only while something waits for the answer
	public void ShowButtons() {
		confirmButton.gameObject.SetActive(PressedButtonEvent != null);
		cancelButton.gameObject.SetActive(PressedButtonEvent != null);
	}

	public void HideButtons() {
		confirmButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
	}

	public void ButtonClicked(Status status) {
		// With no subscriber a click does nothing.
		if (PressedButtonEvent != null) {
			PressedButtonEvent(status);
		}
	}
}
