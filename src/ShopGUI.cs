/*
 * A shop panel whose four tabs are hooked up by Setup. A tab click sets the shop controller's
 * selected decor category and marks the click used, but only while the shopping bag is open;
 * otherwise the click is left unused for other handlers.
 */
using UnityEngine;

public class ShopGUI : AnimatedClickableGUIObject {

	public ShoppingBag shoppingBag;
	public Clickable natureTab;
	public Clickable roadsTab;
	public Clickable structuresTab;
	public Clickable cityDecorTab;

	public void Setup() {
		natureTab.interAct += (MouseTouchState m, ref bool used) => { SelectCategory(DecorDatabase.DecorCategory.nature, ref used); };
		roadsTab.interAct += (MouseTouchState m, ref bool used) => { SelectCategory(DecorDatabase.DecorCategory.road, ref used); };
		structuresTab.interAct += (MouseTouchState m, ref bool used) => { SelectCategory(DecorDatabase.DecorCategory.structure, ref used); };
		cityDecorTab.interAct += (MouseTouchState m, ref bool used) => { SelectCategory(DecorDatabase.DecorCategory.cityDecor, ref used); };
	}

	protected void SelectCategory(DecorDatabase.DecorCategory category, ref bool used) {
		if (shoppingBag.IsOpen()) {
			ShopController.instance.SetSelectedCategory(category);
			used = true;
		}
	}
}
