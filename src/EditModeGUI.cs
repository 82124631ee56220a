using UnityEngine;

// the GUI of edit mode: the crane's claws over the screen's centre, the picked up structure and the buttons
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
