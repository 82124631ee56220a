using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Dragable))]
public class BuildingItem : MonoBehaviour {
	
	public float distanceToCitizen;
	
	public Dragable dragable;
	public IdleAnimator idleAnimator;

	//[reference to sprite size - this is so we can decide its collision size]
	public Vector2 spriteDimensions;

	public bool isActive{get; set;}
	
	protected Building parentBuilding;
	protected ItemData item;
	
	public SpriteRenderer spriteRenderer;
  	public bool shouldRunSetup;
	
	//TIME IT TAKES TO MOVE THE ITEM TO THE NEW SLOT
	public float timeToMoveItem;
	
	//COLOR
	public Color fullColor;
	public Color fadedColor;
	
	//SCALE
	public float scaleIncreasePercentage;
	protected Vector3 standardScale;

	public float minDistanceToMoveObject;
	
	//[World size of the sprite (sprite size times scale)]
	public Vector3 meshBoundsInWorldUnits{
		get{
			// Sprite bounds are in local units, so x and y are multiplied by the local scale; z
			// stays unscaled.
			return new Vector3(spriteRenderer.sprite.bounds.size.x * transform.localScale.x, spriteRenderer.sprite.bounds.size.y * transform.localScale.y, spriteRenderer.sprite.bounds.size.z);
		}
	}
	
	/*
	 * set up object references
	 * 
	*/
	protected void Setup(){
		
		// Captured once here; every SetScale multiplies this value, so repeated scaling never
		// compounds.
		standardScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		
		SubscribeToEvents();
		
		// parentBuilding and item must be assigned before this runs, which SetupAccesser does; the
		// collider added next takes its outline from this sprite.
		spriteRenderer.sprite = item.sprite;
		
		//add collider - for collision check
		gameObject.AddComponent<PolygonCollider2D>();
		
		// The parent is told last, after the sprite and collider exist.
		parentBuilding.SetNewlyAddedItemState(this);
	}
	
	
	public void SetupAccesser(Building parentBuilding, ItemData item){
		this.parentBuilding = parentBuilding;
		this.item = item;
		
		Setup();
	}

	
	
	
	
	protected void SubscribeToEvents(){
		dragable.StartDragEvent += StartedDragging;
		dragable.StopDragEvent += StoppedDragging;
		dragable.BeingDraggedEvent += Dragging;
	}
	
	protected void UnSubscribeToEvents(){
		dragable.StartDragEvent -= StartedDragging;
		dragable.StopDragEvent -= StoppedDragging;
		dragable.BeingDraggedEvent -= Dragging;
	}
	
	
	/*
	 * turns the dragable on or off and colours the item accordingly
	 */
	public void SetObjectState(bool state){
		
		dragable.enabled = state;
		
		if (state){
			spriteRenderer.color = fullColor;
		}else{
			spriteRenderer.color = fadedColor;
		}
	}
	
	
	/*
	* change the state of the building item (grey it out? increase size?, used in pre building setup)
	*/
	public void SetItemState(bool state, float scale){
		//state the building item is active and can be interacted with
		isActive = state;
		SetObjectState(state);
		
		SetScale(scale);
	}	
	
	
	public void SetScale(float scale){
		transform.localScale = standardScale * scale;
	}
	
	/*
	 * called when we start dragging this object
	 */
	protected void StartedDragging(){
		// Used as a multiplier of the standard scale, not added to it: 1.2 gives 120% size.
		SetScale(scaleIncreasePercentage);
	}
	
	/*
	 * called when we stop dragging this object
	 */
	protected void StoppedDragging(){
		
		//if we overlap another object - remove it
		if (CollisionCheck()){
			// Handlers are removed before Destroy so the drag events stop calling into this item.
			UnSubscribeToEvents();
			Destroy(gameObject);
		}
		else{
			SetScale(parentBuilding.itemSlotBigScale);
		}
	}
	
	/*
	 * Will move this building item from its current position to end position
	 * 
	 * Disables the dragable while moving - then enables it again once the move has finished
	 */
	protected IEnumerator MoveBuildingToPosition(Vector3 endPosition){
		
		//get start and end position
		Vector3 startPosition = transform.position;
		
		//ONLY MOVE THE OBJECT IF FAR ENOUGH AWAY
		if (Vector3.Distance(startPosition, endPosition) >= minDistanceToMoveObject){
			// Dragging is blocked during the move so the user and the lerp don't both set the
			// position.
			dragable.enabled = false; 
			
			float endTime = Time.time + timeToMoveItem;
			while(Time.time < endTime){
				// Elapsed fraction of the move: with timeToMoveItem 0.5 and 0.2 s left, t is 0.6.
				transform.position = Vector3.Lerp(startPosition, endPosition, (timeToMoveItem - (endTime - Time.time) )/timeToMoveItem);
				yield return null;
			}
			dragable.enabled = true;
		}
		
		// Snaps to the exact end, since the last loop frame can stop short; moves shorter than
		// minDistanceToMoveObject land here without animating.
		transform.position = endPosition;
				
		
		yield return null;
	}
	
	//[called when the dragable is being dragged - so we can start scrolling the camera]
	protected void Dragging(){
		GameController.instance.interaction.CheckForScrollOnDrag( dragable.GetMouseTouch() );
	}
	
	//[Check for collisions with a citizen - used as input to other]
	protected bool CollisionCheck(){
		
		// True means the item overlaps a citizen, which makes StoppedDragging destroy it.
		return GameController.instance.citizenController.CheckCitizenItemCollision(transform, item.itemType);
	}
	
	
}
