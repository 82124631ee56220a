/*
 * Drives the shared GUI, and SetupGUI must run first to set up the builder, unlock and shop
 * screens and hook the shop button to the shop controller. Five GUI objects are shown or hidden
 * together; RememberVisibleGUI records which are active, and RevertVisibleGUI later shows those
 * and hides the rest. A background sprite fades over the town. Unlock objects are gathered, handed
 * to the unlock screen when any exist, then cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGUI : MonoBehaviour {

	static MainGUI _instance;
	/// <summary>
	/// Looks the object up in the scene on first use and caches it; gives null if none exists.
	/// </summary>
	public static MainGUI instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MainGUI)) as MainGUI;
			}
			return _instance;
		}
	}

	public BuildMeter buildMeter;
	public Builder builder;
	public CoinDisplay coinDisplay;
	public AnimatedClickableGUIObject coin_general;
	public EditModeGUI editModeGui;
	public AnimatedClickableGUIObject shopButton;
	public ShopGUI shopGUI;
	public UnlockGUI unlockGUI;

	public SpriteRenderer background;
	public float backgroundAlpha = 0.6f;

	protected List<UnlockObject> unlockObjects = new List<UnlockObject>();
	protected List<AnimatedClickableGUIObject> rememberedVisible = new List<AnimatedClickableGUIObject>();

	/// <summary>
	/// Builds a new list on each read, so callers can keep or filter it without touching the
	/// fields.
	/// </summary>
	protected List<AnimatedClickableGUIObject> guiObjects {
		get { return new List<AnimatedClickableGUIObject>() { buildMeter, coinDisplay, coin_general, shopButton, shopGUI }; }
	}

	public void SetupGUI() {
		builder.Setup();
		builder.DeactivateBuilder();
		unlockGUI.Setup();
		shopGUI.Setup();
		shopButton.clickable.interAct += ShopController.instance.ShopButtonClick;
		editModeGui.gameObject.SetActive(false);
		background.enabled = false;
	}

	public void ShowGUI() {
		foreach (AnimatedClickableGUIObject g in guiObjects) {
			g.ShowGUIObject();
		}
		// what a mode that ends goes back to
		rememberedVisible = guiObjects;
	}

	public void HideGUI() {
		foreach (AnimatedClickableGUIObject g in guiObjects) {
			g.HideGUIObject();
		}
	}

	public void RememberVisibleGUI() {
		rememberedVisible = guiObjects.FindAll(g => g.gameObject.activeSelf);
	}

	public void RevertVisibleGUI() {
		foreach (AnimatedClickableGUIObject g in guiObjects) {
			if (rememberedVisible.Contains(g)) {
				g.ShowGUIObject();
			} else {
				g.HideGUIObject();
			}
		}
	}

	public void FadeBackgroundIn() {
		FadeBackgroundIn(0.5f, background.sortingOrder, Color.black);
	}

	// fades the background in front of the town to the colour
	public void FadeBackgroundIn(float time, int sortingOrder, Color color) {
		background.sortingOrder = sortingOrder;
		// Stops any fade still running, so two fades never fight over the colour.
		StopAllCoroutines();
		// White fades to fully opaque; any other colour stops at backgroundAlpha, 0.6 by default.
		StartCoroutine(Fade(new Color(color.r, color.g, color.b, 0), new Color(color.r, color.g, color.b, color == Color.white ? 1 : backgroundAlpha), time));
	}

	public void FadebackgroundOut() {
		FadebackgroundOut(0.5f);
	}

	public void FadebackgroundOut(float time) {
		StopAllCoroutines();
		Color c = background.color;
		StartCoroutine(Fade(c, new Color(c.r, c.g, c.b, 0), time));
	}

	protected IEnumerator Fade(Color from, Color to, float time) {
		background.enabled = true;
		for (float t = 0; t < time; t += Time.deltaTime) {
			background.color = Color.Lerp(from, to, t / time);
			yield return null;
		}
		background.color = to;
		// After a fade to zero alpha the renderer is switched off; otherwise it stays on.
		background.enabled = to.a > 0;
	}

	// what a level up unlocks is gathered, then shown on the unlock screen
	public void AddUnlockObjectToUnlock(UnlockObject unlockObject) {
		unlockObjects.Add(unlockObject);
	}

	public void CheckUnlockObjects() {
		if (unlockObjects.Count > 0) {
			unlockGUI.ActivateUnlockObjects(unlockObjects);
		}
	}

	public void ResetUnlockObjects() {
		unlockObjects.Clear();
	}
}
