/*
 * Runs a dropped coin: StartCoin plays a sound, subscribes to clicks and starts a bounce away from
 * the level edges, plus a timer that collects the coin itself if nobody clicks. Collection, by
 * click or timer, flies the coin to the on-screen coin counter, adds its value through
 * CoinController, raises ReachCoinCounter and destroys the object five seconds later. The
 * clickedOn flag lets collection happen once.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {
	
	public int coinValue;
	
	
	public System.Action ReachCoinCounter;
	bool clickedOn = false;
	
	public float waitTimeUntilPickup;

	private float pickUpSpeed = 1.5f;
	public AnimationCurve pickUpXSpeed;
	public AnimationCurve pickUpYSpeed;
	public AnimationCurve bounceHeight;
	public AnimationCurve bounceMoveSpeed;

	
	/// <summary>
	/// When set, replaces the random bounce angle, in degrees.
	/// </summary>
	public int? bounceDirection = null;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void StartCoin()
	{
		AudioController.instance.PlaySoundEffectNow( "Coins appear with Stars" );
    GetComponent<Clickable>().interAct += PickUp;
    // Started by name so GoToCoinCounter can stop it with StopCoroutine by the same name.
    StartCoroutine("StartBounce");
    StartCoroutine( SelfPickupTimer() );
	}
	
	public void PickUp(MouseTouchState mouseTouchState, ref bool used) {
		
		// Blocks a second collection, e.g. a click after the timer has already picked the coin up.
		if (clickedOn)
			return;
		
		AudioController.instance.PlaySoundEffectNow( "Coins Fly Up" );
		StartCoroutine(GoToCoinCounter());
		clickedOn = true;
		used = true;
	}
	
	public bool ClickedOn() {
		return clickedOn;
	}
	
	/// <summary>
	/// Bit flags for the four diagonal quadrants a bounce may head into; each edge the coin is near
	/// blocks the two quadrants on that side.
	/// </summary>
	protected enum BlockedBounceDirections {TOP_LEFT = 1, TOP_RIGHT = 2, BOTTOM_LEFT = 4, BOTTOM_RIGHT = 8};
	protected IEnumerator StartBounce(){
		
		GetComponentInChildren<ParticleSystem>().Play();
		
		Vector3 startPos = transform.position;
		Vector2 directionRange = new Vector2(0, 360);
		
		Rect levelRect = HelperFunctions.GetLevelSize();
		float borderWidth = 50;
		
		BlockedBounceDirections blockedDirections = 0;
		if (transform.position.x < levelRect.x + borderWidth){
			blockedDirections = blockedDirections | BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.BOTTOM_LEFT;
		}
		if (transform.position.x > levelRect.x + levelRect.width - borderWidth){
			blockedDirections = blockedDirections | BlockedBounceDirections.TOP_RIGHT | BlockedBounceDirections.BOTTOM_RIGHT;
		}
		if (transform.position.y < levelRect.y + borderWidth){
			blockedDirections = blockedDirections | BlockedBounceDirections.BOTTOM_LEFT | BlockedBounceDirections.BOTTOM_RIGHT;
		}
		if (transform.position.y > levelRect.y + levelRect.height - borderWidth){
			blockedDirections = blockedDirections | BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.TOP_RIGHT;
		}
		
		// Maps the blocked set to an open angle range in degrees; e.g. near the left and bottom
		// edges, TOP_LEFT, BOTTOM_LEFT and BOTTOM_RIGHT are blocked and the coin bounces between 0
		// and 90, up and right. Other combinations, including none blocked, keep 0 to 360.
		switch (blockedDirections){
		
		case (BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.BOTTOM_LEFT | BlockedBounceDirections.BOTTOM_RIGHT):
			directionRange = new Vector2(0, 90);
			break;
		case (BlockedBounceDirections.TOP_RIGHT | BlockedBounceDirections.BOTTOM_LEFT | BlockedBounceDirections.BOTTOM_RIGHT):
			directionRange = new Vector2(90, 180);
			break;
		case (BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.TOP_RIGHT | BlockedBounceDirections.BOTTOM_LEFT):
			directionRange = new Vector2(270, 360);
			break;
		case (BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.TOP_RIGHT | BlockedBounceDirections.BOTTOM_RIGHT):
			directionRange = new Vector2(180, 270);
			break;
			
		case (BlockedBounceDirections.BOTTOM_LEFT | BlockedBounceDirections.BOTTOM_RIGHT):
			directionRange = new Vector2(0, 180);
			break;
		case (BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.TOP_RIGHT):
			directionRange = new Vector2(180, 360);
			break;
		case (BlockedBounceDirections.TOP_LEFT | BlockedBounceDirections.BOTTOM_LEFT):
			// Running to 450 rather than stopping at 90 keeps the range contiguous across 0,
			// covering -90 to 90 degrees, to the right.
			directionRange = new Vector2(270, 450);
			break;
		case (BlockedBounceDirections.TOP_RIGHT | BlockedBounceDirections.BOTTOM_RIGHT):
			directionRange = new Vector2(90, 270);
			break;
		};

		
		// The float angle is truncated to whole degrees.
		int direction = (int) Random.Range(directionRange.x, directionRange.y);
		if (bounceDirection != null)
			direction = bounceDirection.Value;
		
		float xDir = Mathf.Cos(direction * Mathf.Deg2Rad);
		// Vertical travel is halved, flattening the bounce.
		float yDir = Mathf.Sin(direction * Mathf.Deg2Rad) / 2;
		
		float xPos = 0;
		float yPos = 0;
		
		float xRange = Random.Range(2f, 3f);
		float yRange = Random.Range(2f, 3f);
		
		// f rises by half the frame time, so the bounce lasts about two seconds; bounceHeight adds
		// a vertical arc on top of the sideways travel.
		for (float f = 0; f < 1; f += Time.deltaTime / 2) {
			xPos += bounceMoveSpeed.Evaluate( f ) * xDir * Time.deltaTime * xRange;
			yPos += bounceMoveSpeed.Evaluate( f ) * yDir * Time.deltaTime * yRange;
			transform.position = startPos + new Vector3 (xPos, yPos + bounceHeight.Evaluate(f) , 0);
			yield return null;
		}
		
		GetComponentInChildren<ParticleSystem>().enableEmission = false;
		
	}
	
	protected IEnumerator SelfPickupTimer(){
		float endTime = Time.time + waitTimeUntilPickup;
		// Ends early without collecting if a click got there first.
		while(endTime >= Time.time){
			
			if (ClickedOn())
				yield break;
			
			yield return null;
		}
		
		// Collects with an empty touch state; the used result is discarded.
		bool notUsed = false;
		PickUp(new MouseTouchState(), ref notUsed);
		
		yield return null;
	}
	
	protected IEnumerator GoToCoinCounter(){
		StopCoroutine("StartBounce");
		
		GetComponentInChildren<ParticleSystem>().enableEmission = true;
		
		Vector3 startPos = transform.position;
		// The coin counter's position under the GUI camera, moved to the same screen spot in the
		// main camera's world at depth 1.
		Vector3 targetPos = HelperFunctions.WorldPositionFromCameraToCamera(MainGUI.instance.coinDisplay.getPosition, GUICamera.instance.camera, Camera.main);
		float time= 0;
		
		while(Vector3.Distance(transform.position, targetPos) > 0.1f){
			
			// Recomputed every frame so the coin keeps heading for the counter if the main camera
			// moves.
			targetPos = HelperFunctions.WorldPositionFromCameraToCamera(MainGUI.instance.coinDisplay.getPosition, GUICamera.instance.camera, Camera.main);
			
			// The curves shape x and y separately and z reuses the x curve; the loop ends only
			// once within 0.1 units, not when time passes any set value.
			transform.position = new Vector3(
					Mathf.Lerp(startPos.x, targetPos.x, pickUpXSpeed.Evaluate(time)),
					Mathf.Lerp(startPos.y, targetPos.y, pickUpYSpeed.Evaluate(time)),
					Mathf.Lerp(startPos.z, targetPos.z, pickUpXSpeed.Evaluate(time))
				);
			
			
			time += Time.deltaTime * pickUpSpeed;
			
			yield return null;
		}
		
		CoinController.instance.AddCoins(coinValue);
		
		GetComponentInChildren<ParticleSystem>().enableEmission = false;

		GetComponent<SpriteRenderer>().enabled = false;
		
		if (ReachCoinCounter != null)
		{
			ReachCoinCounter();
		}
    // The hidden coin stays five seconds, then the object is destroyed.
    yield return new WaitForSeconds( 5 );
    Destroy( gameObject );
	}
	
}
