using UnityEngine;

public class Progress_Mayor : MonoBehaviour {

	public int levelToOpen = 5;
	public GameObject mayor;

	// a town loaded from its save shows the mayor if it has come that far
	public void OpenMayorFromSave() {
		mayor.SetActive(GameController.instance.progressionSystem.GetLevel() >= levelToOpen);
	}
}
