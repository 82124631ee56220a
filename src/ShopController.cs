/*
 * Builds the shop's menus once and then handles category switching and purchase attempts. Setup
 * splits the decor database into structure, nature and city-decor lists and copies the road
 * database. It sorts each list by the level needed to open each entry and drops locked decor that
 * has no opening level. It then spawns one menu item per entry under that category's parent object
 * and selects the nature category. SetSelectedCategory and AttemptPurchase read the menus Setup
 * built, so Setup must run before either of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopController : MonoBehaviour {
	public bool menuOpen = false;
	public int menuItemWidth;
	public GameObject menuItemPrefab = null;
	public GameObject natureParent = null;
	public GameObject cityDecorParent = null;
	public GameObject roadsParent = null;
	public GameObject structuresParent = null;
	/// <summary>
	/// Holds a fresh copy of one category's menu list, set by SetSelectedCategory. AttemptPurchase
	/// indexes into this list.
	/// </summary>
	public List<MinimoMenuItem> selectedMenu = null;
	private List<MinimoMenuItem> structureMenu = null;
	private List<MinimoMenuItem> cityDecorMenu = null;
	private List<MinimoMenuItem> natureMenu = null;
	private List<MinimoMenuItem> roadsMenu = null;

	protected static ShopController _instance;
	/// <summary>
	/// Guards Setup so the menu items are spawned only on its first call; later calls do nothing.
	/// </summary>
	protected bool _hasBeenSetup = false;
	
	private DecorDatabase.DecorCategory selectedCategory;

	#region Singleton
	protected ShopGUI shopGUI {
		get {
			return MainGUI.instance.shopGUI;
		}
	}
	
	protected DecorDatabase decorDatabase {
		get {
			return GameController.instance.decorDatabase;
		}
	}

	private ProgressionSystem progressionSystem {
		get {
			return GameController.instance.progressionSystem;
		}
	}
	
	
	
	/// <summary>
	/// Returns the ShopController already in the scene if one exists. Otherwise it instantiates the
	/// prefab loaded from Resources at "Controllers/ShopController" and calls Init on it.
	/// </summary>
	public static ShopController instance
	{
		get {
			if ( _instance == null )
			{
				_instance = (ShopController)FindObjectOfType( typeof( ShopController ) );
				if ( _instance == null )
				{
					_instance = (ShopController)Instantiate( Resources.Load( "Controllers/ShopController", typeof( ShopController ) ) );			
					
					_instance.Init();
				}
			}
			return _instance;
		}
	}
	#endregion
	
	protected void Init() {}


	/// <summary>
	/// Toggles the shopping bag and sets used to true, marking the input as handled.
	/// </summary>
	public void ShopButtonClick(MouseTouchState mouseTouchState, ref bool used) {
		MainGUI.instance.shopGUI.shoppingBag.OpenClose();
		used = true;
	}

	public void Setup(){
		if(!_hasBeenSetup){
			_hasBeenSetup = true;

			// decors
			List<DecorData> structures = new List<DecorData>();
			List<DecorData> nature = new List<DecorData>();
			List<DecorData> cityDecor = new List<DecorData>();

			List<RoadData> roads = new List<RoadData>();


			// Decor whose category is none of the three listed cases, such as road, is not added
			// to any menu.
			foreach(DecorData decor in decorDatabase.decors){
				switch(decor.GetCategory()){
					case DecorDatabase.DecorCategory.cityDecor:
						cityDecor.Add( decor );
						break;
					case DecorDatabase.DecorCategory.nature:
						nature.Add( decor );
						break;
					case DecorDatabase.DecorCategory.structure:
						structures.Add( decor );
						break;
				}
			}

			foreach(RoadData road in GameController.instance.roadDatabase.roads){
				roads.Add( road );
			}


			structures.Sort( SortDecorForStore );
			// The sort runs before filtering. Decor needing level -1 therefore sorts first, and
			// only the entries among them that are still locked are removed.
			structures.RemoveAll( d => !d.unlocked && progressionSystem.LevelRequiredToOpenDecor(d.decorType) == -1 );

			nature.Sort( SortDecorForStore );
			nature.RemoveAll( d => !d.unlocked && progressionSystem.LevelRequiredToOpenDecor(d.decorType) == -1 );


			cityDecor.Sort( SortDecorForStore );
			cityDecor.RemoveAll( d => !d.unlocked && progressionSystem.LevelRequiredToOpenDecor(d.decorType) == -1 );


			// Roads are ordered by the level needed to open them only, and no road is filtered
			// out.
			roads.Sort((RoadData a, RoadData b) => { 
				return progressionSystem.LevelRequiredToOpenRoad(a.roadType).CompareTo( progressionSystem.LevelRequiredToOpenRoad(b.roadType) );
			});


		
			// The loop index doubles as the item's slot, which sets its x offset within the row.
			structureMenu = new List<MinimoMenuItem>();
			for(int i = 0; i < structures.Count; i++){
				structureMenu.Add( InstantiateShopItem(i, structures[i], structuresParent.transform) );
			}

			cityDecorMenu = new List<MinimoMenuItem>();
			for(int i = 0; i < cityDecor.Count; i++){
				cityDecorMenu.Add( InstantiateShopItem(i, cityDecor[i], cityDecorParent.transform) );
			}

			natureMenu = new List<MinimoMenuItem>();
			for(int i = 0; i < nature.Count; i++){
				natureMenu.Add( InstantiateShopItem(i, nature[i], natureParent.transform) );
			}

			roadsMenu = new List<MinimoMenuItem>();
			for(int i = 0; i < roads.Count; i++){
				roadsMenu.Add( InstantiateShopItem(i, roads[i], roadsParent.transform) );
			}

			// Nature is the category shown first after the menus are built.
			SetSelectedCategory( DecorDatabase.DecorCategory.nature );
		}
	}


	/// <summary>
	/// Orders decor by the level required to open it, and breaks ties by decorType. Null entries
	/// sort before non-null ones. For example, level 3 against level 5 returns -1, so the level 3
	/// item comes first. Two level 3 items fall back to comparing their decor types.
	/// </summary>
	private static int SortDecorForStore(DecorData a, DecorData b){
		ProgressionSystem p = GameController.instance.progressionSystem;

		if(a == null){
			if(b == null)
				return 0;
			else
				return -1;
		}
		else if(b == null)
			return 1;
		
		int j = p.LevelRequiredToOpenDecor( a.decorType ).CompareTo( p.LevelRequiredToOpenDecor( b.decorType ) );
		if(j == 0)
			return a.decorType.CompareTo( b.decorType );
		else
			return j;
	}

	private MinimoMenuItem InstantiateShopItem(int position, DecorData data, Transform parent){
		MinimoMenuItem m = InstantiateShopItemGameObject(position, parent);
		m.id = (int)data.decorType;
		m.type = MinimoMenuItem.Type.Decor;
		return m;
	}
	private MinimoMenuItem InstantiateShopItem(int position, RoadData data, Transform parent){
		MinimoMenuItem m = InstantiateShopItemGameObject(position, parent);
		m.id = (int)data.roadType;
		m.type = MinimoMenuItem.Type.Road;
		return m;
	}
	/// <summary>
	/// Places the item at x = position * menuItemWidth, at the parent's y and at z 0. For example,
	/// slot 3 with a width of 2 lands at x = 6.
	/// </summary>
	private MinimoMenuItem InstantiateShopItemGameObject(int position, Transform parent){
		GameObject item =
		Instantiate(menuItemPrefab, new Vector3(position * menuItemWidth, parent.position.y, 0.0f), Quaternion.identity) as GameObject;
		// Setting transform.parent keeps the world position computed above, so the item stays at
		// its slot inside the category's parent.
		item.transform.parent = parent;
		return item.GetComponent<MinimoMenuItem>();
	}

	/// <summary>
	/// Requires Setup to have built the category lists first. The list is copied, so changes to
	/// selectedMenu leave the category's own list untouched.
	/// </summary>
	public void SetSelectedCategory( DecorDatabase.DecorCategory category){
		selectedCategory = category;
		
		switch(selectedCategory){
			case DecorDatabase.DecorCategory.nature:
				selectedMenu = new List<MinimoMenuItem>(natureMenu);
				break;
			case DecorDatabase.DecorCategory.road:
				selectedMenu = new List<MinimoMenuItem>(roadsMenu);
				break;
			case DecorDatabase.DecorCategory.structure:
				selectedMenu = new List<MinimoMenuItem>(structureMenu);
				break;
			case DecorDatabase.DecorCategory.cityDecor:
				selectedMenu = new List<MinimoMenuItem>(cityDecorMenu);
				break;
		}
		// Moves the menu camera onto the first item's x and y while keeping the camera's own z.
		MenuCamera.instance.SetPosition( new Vector3(selectedMenu[0].transform.position.x, selectedMenu[0].transform.position.y, MenuCamera.instance.GetPosition().z));
	}

	/// <summary>
	/// A purchase goes ahead only if the index is in range, the price can be paid and the item is
	/// not locked. It then closes the bag and starts construction.
	/// </summary>
	public void AttemptPurchase(int index){
		if(index >= 0 && index < selectedMenu.Count &&
		   CoinController.instance.CanMakePurchase( selectedMenu[index].GetPrice() ) && 
		   !selectedMenu[index].IsLocked()){

			MainGUI.instance.shopGUI.shoppingBag.CloseOverride();
		 	
			// The stored id is cast back to the enum it came from in InstantiateShopItem: road
			// types for the road category, decor types for every other category.
			if(selectedCategory == DecorDatabase.DecorCategory.road){
				GameController.instance.roadController.StartConstructing( (RoadDatabase.RoadType)selectedMenu[index].id );
			}
			else{
				GameController.instance.decorController.StartConstructing( (DecorDatabase.DecorType)selectedMenu[index].id );
			}
		}
	}
}
