/*
 * Fills a bar with XP progress from the previous area's unlock threshold to this area's, stays
 * hidden until the game start event, and unsubscribes and destroys itself once XP reaches the
 * threshold.
 */
using UnityEngine;

public class BridgeCountdown : MonoBehaviour {
	
	public Globals.AreaLevel areaLevel;
	ProgressionSystem progressionSystem{
		get{
			return GameController.instance.progressionSystem;
		}
	}
	public float xpToUnlock;
	
	public float basexp;
	
	public FillBar fillbar;
	
	void Start () {
		progressionSystem.xpChangedEvent += OnXpChange;
		
		xpToUnlock = progressionSystem.XpRequiredToReachLevel(progressionSystem.GetAreaData(areaLevel).levelToUnlockArea);
		// The area just below in enum order sets the bar's start; with none, the bar starts at
		// zero XP.
		AreaData previousArea = progressionSystem.GetAreaData((Globals.AreaLevel)((int)areaLevel - 1));
		
		if (previousArea != null){
			basexp = progressionSystem.XpRequiredToReachLevel(previousArea.levelToUnlockArea);
		}else{
			basexp = 0;
		}
		
		GameController.instance.gameStartEvent += OnGameStart;
		
		gameObject.SetActive(false);
	}
	
	private void OnGameStart(){
		gameObject.SetActive(true);
	}
	
	private void OnXpChange(float xp) {
		
		// Example: basexp 100 and xpToUnlock 300 give totalFill 200; XP 150 fills 50, XP 80 fills
		// 0.
		fillbar.totalFill = xpToUnlock - basexp;
		fillbar.SetFill(Mathf.Max(0, xp - basexp));
		
		if (xpToUnlock <= xp){
			GameController.instance.gameStartEvent -= OnGameStart;
			progressionSystem.xpChangedEvent -= OnXpChange;
			Destroy(gameObject);
		}
	}
}
