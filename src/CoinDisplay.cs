/*
 * Redraws the coin count as text every frame; other code reads its position.
 */
using UnityEngine;

public class CoinDisplay : AnimatedClickableGUIObject {

	public TextMesh coinText;

	public Vector3 getPosition {
		get { return transform.position; }
	}

	void Update() {
		coinText.text = string.Empty + CoinController.instance.coins;
	}
}
