/*
 * A spectator overlay whose home button hides it and restarts the game with the spectator info's
 * home key. Its instance is set on Awake, or else found even among inactive objects.
 */
using UnityEngine;

public class SpectatorGUI : MonoBehaviour {

	static SpectatorGUI _instance;
	public static SpectatorGUI instance {
		get {
			if (_instance == null) {
				Object[] found = Resources.FindObjectsOfTypeAll(typeof(SpectatorGUI));
				if (found.Length > 0) {
					_instance = (SpectatorGUI)found[0];
				}
			}
			return _instance;
		}
	}

	public Clickable homeButton;

	void Awake() {
		_instance = this;
		homeButton.interAct += GoHome;
	}

	protected void GoHome(MouseTouchState mouseTouchState, ref bool used) {
		gameObject.SetActive(false);
		GameController.instance.startGameController.StartGame(ServerCommunication.instance.spectatorInfo.homeKey);
		used = true;
	}
}
