/*
 * A timer that shows itself when started. Once the time is up it hides itself and raises
 * TimerEvent with true.
 */
using UnityEngine;
using System;

public class HourGlass : MonoBehaviour {

	// called with true when the time has run out
	public Action<bool> TimerEvent;

	protected float endTime;
	protected bool running;

	public void StartTimer(float seconds) {
		endTime = Time.time + seconds;
		running = true;
		// Update runs only while the object is active, so activating it is what lets the timer
		// run.
		gameObject.SetActive(true);
	}

	void Update() {
		if (running && Time.time >= endTime) {
			running = false;
			gameObject.SetActive(false);
			if (TimerEvent != null) {
				TimerEvent(true);
			}
		}
	}
}
