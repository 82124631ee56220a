/*
 * Shows a lock over an area until XP reaches what the area's unlock level needs, then unsubscribes
 * from both events and destroys itself; the game start event reactivates it.
 */
using UnityEngine;

public class AreaLockIcon : MonoBehaviour {
	public Globals.AreaLevel areaLevel;
	ProgressionSystem progressionSystem{
		get{
			return GameController.instance.progressionSystem;
		}
	}
	private float xpToUnlock;
	
	void Start () {
		progressionSystem.xpChangedEvent += OnXpChange;
		GameController.instance.gameStartEvent += OnGameStart;
		
		xpToUnlock = progressionSystem.XpRequiredToReachLevel(progressionSystem.GetAreaData(areaLevel).levelToUnlockArea);
	}
	
	private void OnGameStart(){
		gameObject.SetActive(true);
	}
	private void OnXpChange(float xp) {
		
		if (xpToUnlock <= xp){
			GameController.instance.gameStartEvent -= OnGameStart;
			progressionSystem.xpChangedEvent -= OnXpChange;
			Destroy(gameObject);
		}
	}
}
