/*
 * Runs the city edit mode as a scene singleton. StartEdit hides the normal GUI, pauses the game
 * and starts a per-frame coroutine that looks at the grid tile under the screen centre and marks
 * an editable structure there as the hover target. The pick-up, place, delete and exit buttons
 * then move through a small state: nothing carried, or a structure carried as pickedUpInfo after
 * it is destroyed and respawned as a ghost or construction. Placing confirms and deleting cancels
 * through ConfirmMenu; EndEdit restores the GUI, unpauses and zooms back in.
 */
using UnityEngine;
using System.Collections;

public class EditController : MonoBehaviour {
	/// <summary>
	/// Snapshot of the carried structure: its sprite for the GUI plus its purchase time and price.
	/// </summary>
	public struct PickedUpInfo {
		public Sprite sprite;
		public System.DateTime originalPurchaseTime;
		public int originalPrice;
		public PickedUpInfo(Sprite _sprite, System.DateTime _originalPurchaseTime, int _originalPrice) {
			sprite = _sprite;
			originalPurchaseTime = _originalPurchaseTime;
			originalPrice = _originalPrice;
		}
	}
	private static EditController _instance;
	/// <summary>
	/// Null means nothing is carried; the handlers and the coroutine branch on this.
	/// </summary>
	private PickedUpInfo? pickedUpInfo;
	private bool editOn = false;
	private Structure hoverStructure;

	
	//Singleton creator
	public static EditController instance {
		get {
			// Init runs only when the cached instance is first found; since it uses +=, any extra
			// Init call binds every handler a second time.
			if(_instance == null){
				_instance = FindObjectOfType(typeof(EditController)) as EditController;
				_instance.Init();
			}
			return _instance;
		}
	}

	public void Init () {
		//bind mouseTouch controls
		MainGUI.instance.editModeGui.pickUpButton.interAct += OnPickUpButton;
		MainGUI.instance.editModeGui.deleteButton.interAct += OnDeleteButton;
		MainGUI.instance.editModeGui.placeButton.interAct += OnPlaceButton;
		MainGUI.instance.editModeGui.exitButton.interAct += OnExitButton;

		// Starting button state: only pick-up and exit are visible and clickable.
		ShowPickupButton(true);
		ShowExitButton(true);
		ShowDeleteButton(false);
		ShowPlaceButton(false);
	}

	public PickedUpInfo? GetPickedUpInfo () {
		return pickedUpInfo;
	}

	public bool IsEditOn () {
		return editOn;
	}

	public void OnCameraMove() {
		// The sound check keeps repeated camera moves from starting the crane loop on top of
		// itself.
		if(IsEditOn() && !AudioController.instance.IsSoundPlaying("Crane Moving (Loopable)")) {
			AudioController.instance.PlaySoundEffectNow("Crane Moving (Loopable)");
		}
	}
	
	public void StartEdit () {
		Debug.Log("Turning edit mode on");

		//hide GUI
		MainGUI.instance.RememberVisibleGUI();
		MainGUI.instance.HideGUI();
		MainGUI.instance.editModeGui.gameObject.SetActive(true);
		
		//turn on edit layer
		GameController.instance.interaction.SetEditMode(true);
		
		//pause game
		GameController.instance.PauseGame(true);
		
		//quit spell word in case its going
		if(GameController.instance.lettersController.spellword != null) {
			GameController.instance.lettersController.spellword.Quit();
		}

		//edit mode logic
		StartCoroutine(EditControllerLogic());
    
		//auto zoom out to see city
    MainCameraControls.instance.LerpCameraZoomAccesser(MainCameraControls.instance.maxZoom * 0.7f);

		// Set after StartCoroutine; the coroutine's first-frame yield is what lets its loop see
		// this as true.
		editOn = true;
	}
	
	public void EndEdit () {
		Debug.Log("Turning edit mode off");
		
		GameController.instance.interaction.SetEditMode(false);

		//show GUI
		MainGUI.instance.RevertVisibleGUI();
		MainGUI.instance.editModeGui.gameObject.SetActive(false);
		
		//continue game
		GameController.instance.PauseGame(false);
		
		//show city sign buttons again
		ConfirmMenu.instance.ShowButtons();
		
		//zoom completely in
		 editOn = false;
		
		var cam = MainCameraControls.instance;
		cam.LerpCameraZoomAccesser(cam.maxZoom);
		// ConstrainPoint runs while zoom briefly equals maxZoom, so any zoom-dependent bound it
		// uses reflects the end zoom; the old zoom is restored right after.
		var oldZoom = cam.zoom;
		cam.zoom = cam.maxZoom;
		cam.LerpCameraToPositionAccesser((Vector2)cam.ConstrainPoint(cam.transform.position), true);
		cam.zoom = oldZoom;
	}
	
	IEnumerator EditControllerLogic() {
		// StartCoroutine runs synchronously up to the first yield, and editOn is still false then;
		// without this wait the loop would exit at once.
		yield return null;	//wait one frame for polish
		while(IsEditOn()) {

			GridTile tileAtScreenCenter = TheGrid.instance.GetTileAtWorldPosition(
				HelperFunctions.NormalizedScreenPointToWorldPosition(
					new Vector2(.5f, .5f)
				)
			);
			// A null centre tile leaves hoverStructure and the claws as they were last frame.
			if(tileAtScreenCenter != null) {
				LockToGrid lockToGrid = tileAtScreenCenter.lockToGrid;
				if(lockToGrid != null && lockToGrid.structure != null && lockToGrid.structure.CanEdit()) {
					// While carrying, editable structures are not offered for pick-up; the claws
					// close instead.
					if(pickedUpInfo == null) {
						hoverStructure = lockToGrid.structure;
						MainGUI.instance.editModeGui.OpenClaws();
						if(hoverStructure.GetComponent<HighlightableObject>() != null){
							hoverStructure.GetComponent<HighlightableObject>().On(Color.white);
						}
					} else {
						MainGUI.instance.editModeGui.CloseClaws();
						hoverStructure = null;
					}
				} else {
					MainGUI.instance.editModeGui.CloseClaws();
					hoverStructure = null;
				}
			}
			yield return null;
		}
	}

	private void OnPickUpButton(MouseTouchState mouseTouchState, ref bool used) {
    if(hoverStructure != null && pickedUpInfo == null) {
      // Exact type match: decor is rebuilt as a new construction and may be deleted, a building
      // becomes a ghost half a unit higher and may not.
      if(hoverStructure.GetType() == typeof(Decor)) {
        Decor decor = hoverStructure as Decor;
        decor.DestroyStructure();
        GameController.instance.decorController.StartConstructing(decor.decorData.decorType);
        pickedUpInfo = new PickedUpInfo(decor.decorData.sprite, decor.purchaseTimeStamp, decor.decorData.price);
			  ShowDeleteButton(true);
      } else if(hoverStructure.GetType() == typeof(Building)) {
        Building building = hoverStructure as Building;
        building.DestroyStructure();
        GameController.instance.buildingController.NewGhostStructure<StructureData>(building.structureData, GhostStructureSpawner.BuildingType.structure, building.transform.position + new Vector3(0, 0.5f, 0));
        pickedUpInfo = new PickedUpInfo(building.structureData.sprite, building.purchaseTimeStamp, building.structureData.price);
        ShowDeleteButton(false);
      }

      // Carried mode shows place (plus delete for decor) and hides pick-up, exit and the
      // confirm-menu buttons.
      MainGUI.instance.editModeGui.pickedUpSprite.sprite = pickedUpInfo.Value.sprite;
      ConfirmMenu.instance.HideButtons();
      ShowPlaceButton(true);
			ShowExitButton(false);
			ShowPickupButton(false);
			AudioController.instance.PlaySoundEffectNow("Crane operation");
    }
		// The click sound and used flag apply even when nothing was picked up, so the tap is
		// always consumed.
		AudioController.instance.PlaySoundEffectNow("General Click Sound");
		used = true;
	}
	
	private void OnPlaceButton(MouseTouchState mouseTouchState, ref bool used) {
		// Placement needs a carried structure and a ghost that reports it fits; otherwise only the
		// click plays.
		if (pickedUpInfo != null
        && GameController.instance.buildingController.activeGhostStructure.CanPlace()) {
			ConfirmMenu.instance.ButtonClicked(ConfirmMenu.Status.STATUS_CONFIRM);
      pickedUpInfo = null;

      MainGUI.instance.editModeGui.pickedUpSprite.sprite = null;
			ShowPickupButton(true);
			ShowExitButton(true);
			ShowDeleteButton(false);
			ShowPlaceButton(false);
			AudioController.instance.PlaySoundEffectNow("Crane operation");
		}
		AudioController.instance.PlaySoundEffectNow("General Click Sound");
		used = true;
	}
	
	private void OnDeleteButton(MouseTouchState mouseTouchState, ref bool used) {
    if(pickedUpInfo != null) {
      // Five coins spawn at the screen centre before the carried structure is cancelled.
      CoinController.instance.SpawnCoins(HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(.5f, .5f)), 5);
      ConfirmMenu.instance.ButtonClicked(ConfirmMenu.Status.STATUS_CANCEL);
      pickedUpInfo = null;

      MainGUI.instance.editModeGui.pickedUpSprite.sprite = null;
			ShowPickupButton(true);
			ShowExitButton(true);
			ShowDeleteButton(false);
			ShowPlaceButton(false);
			AudioController.instance.PlaySoundEffectNow("Crane operation");
    }
		AudioController.instance.PlaySoundEffectNow("General Click Sound");
		used = true;
	}
	
	private void OnExitButton(MouseTouchState mouseTouchState, ref bool used) {
		AudioController.instance.PlaySoundEffectNow("General Click Sound");
		EndEdit();
		used = true;
	}

	private void ShowPlaceButton (bool show) {
		// Renderer and collider switch together so a hidden button cannot be tapped.
		MainGUI.instance.editModeGui.placeButton.renderer.enabled = show;
		MainGUI.instance.editModeGui.placeButton.collider2D.enabled = show;
	}

	private void ShowDeleteButton (bool show) {
		MainGUI.instance.editModeGui.deleteButton.renderer.enabled = show;
		MainGUI.instance.editModeGui.deleteButton.collider2D.enabled = show;
		// The delete button also has child renderers that must hide with it.
		foreach(Renderer renderer in MainGUI.instance.editModeGui.deleteButton.GetComponentsInChildren<Renderer>()){
			renderer.enabled = show;
		}
	}

	private void ShowPickupButton (bool show) {
		MainGUI.instance.editModeGui.pickUpButton.renderer.enabled = show;
		MainGUI.instance.editModeGui.pickUpButton.collider2D.enabled = show;
	}

	private void ShowExitButton (bool show) {
		MainGUI.instance.editModeGui.exitButton.renderer.enabled = show;
		MainGUI.instance.editModeGui.exitButton.collider2D.enabled = show;	
	}
}
