using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class BuildingItemBackground : MonoBehaviour {

	public bool isActive{get; set;}

	protected Vector3 standardScale;
	
	public Clickable clickable;
	
	public SpriteRenderer spriteRenderer;
	
	public System.Action<bool> clickedBuildingItemBackground;
	
	public void SetupBuildingItemBackground(Transform parent){
		//item placeholder goes parent child with the parent building
		
		transform.parent = parent;
		
		// Read after reparenting, so the base scale is the local scale under the new parent.
		standardScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		
		clickable.interAct += ClickedThis;
	}
	

	
	/*
	* active or not - used so we can set them as they should be after a slot has been clicked e.g. de-activate slot that was activated
	*/
	public void SetBackgroundState(bool state, float scale){
		//state the building item slot is active and can be clicked on to start a 'selection'
		
		SetScale(scale);
		
		isActive = state;
	}
	
	/// <summary>
	/// Multiplies the scale captured at setup, so repeated calls don't compound.
	/// </summary>
	public void SetScale(float scale){
		transform.localScale = standardScale * scale;
	}


	/// <summary>
	/// Only active backgrounds mark the click as used; inactive ones leave it for other handlers.
	/// </summary>
	protected void ClickedThis(MouseTouchState mouseTouchState, ref bool used){
		//if not active - it can't be clicked (safety check)
		if (!isActive)
			return;
		
		//tell the parent that it was clicked
		if (clickedBuildingItemBackground != null)
			clickedBuildingItemBackground(isActive);
		
		used = true;
	}
	
	
	/*
	 * Set the sprite visible or not
	 */
	public void SetSpriteState(bool state){
		spriteRenderer.enabled = state;
	}
}
