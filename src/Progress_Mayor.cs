using UnityEngine;

// the mayor, who comes out to the town hall once the player's town has grown to his level
public class Progress_Mayor : MonoBehaviour {

	public int levelToOpen = 5;
	public GameObject mayor;

	// a town loaded from its save shows the mayor if it has come that far
	public void OpenMayorFromSave() {
		mayor.SetActive(GameController.instance.progressionSystem.GetLevel() >= levelToOpen);
	}
}
