/*
 * A sign that opens or closes a list of save slots when clicked. Each slot is labelled as a saved
 * or a new town by whether its save key is in PlayerPrefs. Choosing a slot closes the list, hides
 * the sign and starts the game with that slot's key.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Clickable))]
public class CityStartSign : MonoBehaviour {

	public List<Clickable> slotChoices;		// one for each save slot, in the order of HelperFunctions.SaveKey
	public List<TextMesh> slotNames;

	protected bool open;

	void Awake() {
		GetComponent<Clickable>().interAct += Clicked;
		for (int i = 0; i < slotChoices.Count; i++) {
			// Slot i uses the key whose value is i + 1, so slot 0 uses key 1. The key is declared
			// inside the loop, so each lambda keeps its own slot rather than the final i.
			HelperFunctions.SaveKey key = (HelperFunctions.SaveKey)(i + 1);
			slotChoices[i].interAct += (MouseTouchState m, ref bool used) => { ChoseSlot(key); used = true; };
		}
	}

	public void SetupAsClosed() {
		open = false;
		SetupChildren();
	}

	// shows each slot's town by name, or that it is empty
	public void SetupChildren() {
		for (int i = 0; i < slotChoices.Count; i++) {
			slotChoices[i].gameObject.SetActive(open);
			// slotNames may be shorter than slotChoices; slots without a name are only shown or
			// hidden.
			if (i < slotNames.Count) {
				string key = HelperFunctions.GetSaveString((HelperFunctions.SaveKey)(i + 1));
				slotNames[i].text = PlayerPrefs.HasKey(key) ? Local.STR["savedTown"] : Local.STR["newTown"];
			}
		}
	}

	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		open = !open;
		SetupChildren();
		used = true;
	}

	protected void ChoseSlot(HelperFunctions.SaveKey key) {
		open = false;
		SetupChildren();
		gameObject.SetActive(false);
		GameController.instance.startGameController.StartGame(key);
	}
}
