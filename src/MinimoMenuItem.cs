/*
 * A clickable shop menu entry whose id and type pick its data from the road or decor database. On
 * start it takes that data's sprite, and a click asks the shop controller to buy at this entry's
 * index in the selected menu.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class MinimoMenuItem : MonoBehaviour {

	public enum Type {
		Decor,
		Road
	}

	public int id;
	public Type type;

	protected BuildingData data {
		get {
			if (type == Type.Road) {
				return GameController.instance.roadDatabase.GetRoadData((RoadDatabase.RoadType)id);
			}
			return GameController.instance.decorDatabase.GetDecorData((DecorDatabase.DecorType)id);
		}
	}

	void Start() {
		GetComponent<SpriteRenderer>().sprite = data.sprite;
		GetComponent<Clickable>().interAct += Clicked;
	}

	public int GetPrice() {
		return data.price;
	}

	public bool IsLocked() {
		return !data.unlocked;
	}

	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		ShopController.instance.AttemptPurchase(ShopController.instance.selectedMenu.IndexOf(this));
		used = true;
	}
}
