/*
 * Holds the edit mode buttons and the picked-up sprite, and opens or closes the claws through the
 * Animator's Open flag.
 */
using UnityEngine;

public class EditModeGUI : MonoBehaviour {

	public Animator claws;
	public SpriteRenderer pickedUpSprite;
	public Clickable placeButton;
	public Clickable deleteButton;
	public Clickable pickUpButton;
	public Clickable exitButton;

	public void OpenClaws() {
		claws.SetBool("Open", true);
	}

	public void CloseClaws() {
		claws.SetBool("Open", false);
	}
}
