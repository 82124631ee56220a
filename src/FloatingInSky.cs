/*
 * Keeps a sky letter or item drifting up to a band near the top of the camera view and, when
 * enabled, pushes nearby sky objects sideways away from it. Update runs only while the object is
 * not dragged; auto-delete timing runs even when this object is paused, but movement does not.
 * Level bounds and the target height come from helper functions and the main camera; neighbours
 * are gathered each frame from the letters and items controllers.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatingInSky : PauseFunctionality
{
	public bool hasPushEffectOnLetters;
	
	protected Rect levelSize;
	/// <summary>
	/// Horizontal range one unit inside each level edge; pushed neighbours outside it are left
	/// alone.
	/// </summary>
	protected float xMin, xMax;
	private float lastVisible;
	/// <summary>
	/// Invoked once the object has been off-screen for more than 30 seconds while the game is not
	/// paused; who subscribes decides what deletion means.
	/// </summary>
	public System.Action OnAutoDelete;
	
	protected float pushForce = 0.002f;
	
	protected float targetYPosition;
	
	protected Dragable _dragable;
	
	void Start ()
	{
		UpdateLevelSize();
		
		GameController.instance.pauseEvent += PauseGame;
	
		lastVisible = Time.time;
	}
	
	public void UpdateLevelSize()
	{
		
		levelSize = HelperFunctions.GetLevelSize();
		
		xMin = levelSize.x + 1;
		xMax = levelSize.x + levelSize.width - 1;
		
		// MoveToTop recomputes this height at 0.83 of the screen each frame, so this 0.75 value
		// holds only until the first move.
		targetYPosition = HelperFunctions.NormalizedScreenPointToWorldPosition( new Vector2( 0.0f, 0.75f ), 0, MainCameraControls.instance.camera ).y;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( dragable != null && dragable.BeingDragged() == false && this.enabled )
		{
			AutoDeleteMechanic();
			if( pauseGame == false )
			{
				MoveToTop();
			}
		}
	}
	
	void AutoDeleteMechanic()
	{
		// Paused time counts as visible, so the 30-second timer does not advance during a pause.
		if( renderer.isVisible || GameController.instance.pauseGame )
		{
			lastVisible = Time.time;
		}
		else if( Time.time - lastVisible > 30.0f && OnAutoDelete != null )
		{
			OnAutoDelete();
		}
	}
	
	protected void MoveToTop()
	{
		targetYPosition = HelperFunctions.NormalizedScreenPointToWorldPosition( new Vector2( 0f, 0.83f ), 0f, MainCameraControls.instance.camera ).y;
		
		// Below the target the object rises; above it, it sinks only beyond a 0.1 dead band, so it
		// settles without jitter.
		if( transform.localPosition.y < targetYPosition)
		{
			transform.localPosition = Vector3.Lerp( transform.localPosition, new Vector3( transform.localPosition.x, targetYPosition, transform.localPosition.z ), Time.deltaTime );
		}
		else if( transform.localPosition.y > targetYPosition + 0.1f)
		{
			// lerp back
			transform.localPosition = Vector3.Lerp( transform.localPosition, new Vector3( transform.localPosition.x, targetYPosition, transform.localPosition.z ), Time.deltaTime );
		}
		
		if( hasPushEffectOnLetters )
		{
			List<FloatingInSky> lettersAndItems = GetSkyLettersAndItems();
			
			foreach( FloatingInSky s in lettersAndItems )
			{
				if( s == this || s.dragable.BeingDragged() )
				{
						continue;
				}
				
				// Signed horizontal gap: positive when the neighbour is to the right, so the push
				// below moves it away from this object.
				float diffX = s.transform.localPosition.x - transform.localPosition.x;
				
				
				if( Vector2.Distance(s.transform.position, transform.position ) < 2.5f )
				{
					if( s.transform.localPosition.x > xMin && s.transform.localPosition.x < xMax && ( float.IsInfinity(pushForce/diffX) == false) )
					{
						// Push is 0.002 / diffX per frame, stronger when closer: diffX 0.5 moves
						// the neighbour 0.004 right, diffX -0.1 moves it 0.02 left. A zero gap
						// gives an infinite quotient, which the IsInfinity check skips.
						s.transform.localPosition += new Vector3( pushForce/diffX, 0, 0 );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a fresh list of the FloatingInSky components of all sky letters followed by all sky
	/// items, including this one, which the caller skips.
	/// </summary>
	List<FloatingInSky> GetSkyLettersAndItems()
	{
		List<SkyLetter> skyLetters =  GameController.instance.lettersController.skyLettersInScene;
		List<SkyItem> skyItems =  GameController.instance.itemController.skyItemsInScene;
		
		List<FloatingInSky> skyObjects = new List<FloatingInSky>();
		
		foreach( SkyLetter s in skyLetters )
		{
			skyObjects.Add( s.floatingInSky );
		}

		foreach( SkyItem s in skyItems )
		{
			skyObjects.Add( s.floatingInSky );
		}
		
		
		return skyObjects;
	}
	
	
	
	public Dragable dragable
	{
		get
		{
			if( _dragable == null )
			{
				_dragable = GetComponent<Dragable>();
			}
			return _dragable;
		}
	}
}
