/*
 * Opens or closes the shop menu, keeping its own flag, the shop controller's menuOpen and the menu
 * object's active state in step, and plays a click sound on each call.
 */
using UnityEngine;

public class ShoppingBag : MonoBehaviour {

	public GameObject menu;		// the menu items and the menu camera's view

	protected bool open;

	public bool IsOpen() {
		return open;
	}

	public void OpenClose() {
		SetOpen(!open);
	}

	public void CloseOverride() {
		SetOpen(false);
	}

	protected void SetOpen(bool state) {
		open = state;
		ShopController.instance.menuOpen = state;
		menu.SetActive(state);
		AudioController.instance.PlaySoundEffectNow("General Click Sound");
	}
}
