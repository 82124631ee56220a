/*
 * A GUI meter that shows the XP needed to reach the next building's level, and plays a level-up
 * animation before handing back control.
 */
using UnityEngine;
using System;
using System.Collections;

public class BuildMeter : AnimatedClickableGUIObject {

	public FillBar fillBar;
	public float levelupTime = 1f;

	void Update() {
		ProgressionSystem progressionSystem = GameController.instance.progressionSystem;
		LevelupBuildingData next = progressionSystem.GetNextLevelupBuildingData();
		if (next != null) {
			// The total is the next building's level times xpPerLevel: level 3 with 100 XP per
			// level gives 300. With no next building, the bar keeps its last values.
			fillBar.totalFill = next.levelToUnlock * progressionSystem.xpPerLevel;
			fillBar.SetFill(progressionSystem.xp);
		}
	}

	// the meter plays its level up, then calls back
	public void BuildingLevelup(Action callback) {
		StartCoroutine(Levelup(callback));
	}

	/// <summary>
	/// The trigger is set only when an Animator is present, but the wait and the callback happen
	/// either way.
	/// </summary>
	protected IEnumerator Levelup(Action callback) {
		if (animator != null) {
			animator.SetTrigger("Levelup");
		}
		yield return new WaitForSeconds(levelupTime);
		if (callback != null) {
			callback();
		}
	}
}
