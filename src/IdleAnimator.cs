/*
 * Adds looping sine offsets to the local position, scale and z rotation each frame unless
 * runAnimation is off or the game is paused through the pause event. Each group is skipped while
 * all its speeds are zero.
 */
using UnityEngine;

public class IdleAnimator : PauseFunctionality {
	public float xMoveSpeed = 0;
	public float xMoveMagnitude = 0;
	public float yMoveSpeed = 0;
	public float yMoveMagnitude = 0;
	
	public float xScaleSpeed = 0;
	public float xScaleMagnitude = 0;
	public float yScaleSpeed = 0;
	public float yScaleMagnitude = 0;
	
	public float rotationSpeed = 0;
	public float rotationMagnitude = 0;
	
	private Vector3 positionModifier;
	private Vector3 scaleModifier;
	private Vector3 rotationModifier;
	
	private Vector3 positionModifierPrevious;
	private Vector3 scaleModifierPrevious;
	private Vector3 rotationModifierPrevious;
	
	private float startTime;
	
	public bool runAnimation = true;
	
	void Start () {
		// A random start up to 10 seconds ahead puts instances out of phase with each other.
		startTime = Time.time + Random.value * 10f;
		GameController.instance.pauseEvent += PauseGame;
	}

	// Update is called once per frame
	void Update () {
		
		if (runAnimation && !pauseGame) {
			
			if ( xMoveSpeed != 0 || yMoveSpeed != 0 ) {
				positionModifier = new Vector3(Mathf.Sin((Time.time - startTime) *xMoveSpeed)*xMoveMagnitude, Mathf.Sin((Time.time - startTime) *yMoveSpeed)*yMoveMagnitude, 0);
				// Only the change since the last frame is added, so the offset stays within the
				// magnitude and position changes made elsewhere are kept rather than overwritten.
				transform.localPosition += positionModifier -positionModifierPrevious;
				positionModifierPrevious = positionModifier;
			}
			
			if ( xScaleSpeed != 0 || yScaleSpeed != 0 ) {
				scaleModifier = new Vector3(
							Mathf.Sin((Time.time - startTime) * xScaleSpeed) * xScaleMagnitude, 
							Mathf.Sin((Time.time - startTime) * yScaleSpeed) * yScaleMagnitude, 
							0);
				// Same delta approach as position, so the scale swings around whatever base scale
				// the object has.
				transform.localScale += scaleModifier - scaleModifierPrevious;
				scaleModifierPrevious = scaleModifier;
			}
			
			if ( rotationSpeed != 0 ) {
				rotationModifier = new Vector3(0, 0, Mathf.Sin((Time.time - startTime) * rotationSpeed)*rotationMagnitude);
				transform.localEulerAngles += rotationModifier - rotationModifierPrevious;
				rotationModifierPrevious = rotationModifier;
			}
			
		}
		
		
	}
}
