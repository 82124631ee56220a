/*
 * Plays a pop-in bounce on a sprite: StartBounce shows the renderer and runs a coroutine that
 * scales from zero up past the stored size, then swings below and above it with shrinking random
 * amounts and longer phases until it settles at the original scale. realScale is captured in
 * Awake, before ResetTransform or a bounce can change the scale, and every phase interpolates
 * relative to it.
 */
using UnityEngine;
using System.Collections;

public class BubbleBounce : MonoBehaviour
{
	/// <summary>
	/// Scale read in Awake; each bounce overshoots and undershoots this value and ends exactly on
	/// it.
	/// </summary>
	protected Vector2 realScale;
	
	protected float upperRandomLimit = 0.2f;
	protected float lowerRandomLimit = 0.15f;
	
	protected SpriteRenderer _spriteRenderer;
	
	void Awake()
	{
		realScale = new Vector2( transform.localScale.x, transform.localScale.y );
	}
	
	public void StartBounce( float bounceTime )
	{
		spriteRenderer.enabled = true;
		
		StartCoroutine( BounceRoutine( bounceTime ) );
	}
	
	
	protected IEnumerator BounceRoutine( float bounceTime )
	{		
		//normal scale to middle
		float endTime = Time.time + bounceTime;
		// Overshoot amount in [0.15, 0.2), added to both axes; later phases divide a fresh random
		// value by 2, 3, 5 and 7 so each swing is smaller.
		float randomBounce = Random.Range( lowerRandomLimit, upperRandomLimit );
		Vector2 endScale = realScale + new Vector2( randomBounce, randomBounce );
		while( endTime > Time.time)
		{
			// The lerp factor is the elapsed fraction of the phase, e.g. bounceTime 0.2 with 0.05
			// s left gives (0.2 - 0.05) / 0.2 = 0.75; Vector2.Lerp clamps it to 0..1.
			transform.localScale = Vector2.Lerp( Vector2.zero , endScale, (bounceTime - (endTime - Time.time) )/ bounceTime );
			
			yield return null;
		}
		
		//middle to smaller middle
		randomBounce = Random.Range( lowerRandomLimit, upperRandomLimit )/2;
		Vector2 newScale = realScale - new Vector2( randomBounce, randomBounce );
		float newBounceTime = bounceTime;
		endTime = Time.time + newBounceTime;
		while( endTime > Time.time)
		{
			transform.localScale = Vector2.Lerp( endScale , newScale, (newBounceTime - (endTime - Time.time) )/ newBounceTime );
			
			yield return null;
		}

		//smaller middle to bigger middle
		randomBounce = Random.Range( lowerRandomLimit, upperRandomLimit )/3;
		endScale = realScale + new Vector2( randomBounce, randomBounce );
		// Phase durations grow to 1.25, 1.5 and 1.75 times bounceTime, so the wobble slows as it
		// shrinks.
		newBounceTime = bounceTime * 1.25f;
		endTime = Time.time + newBounceTime;
		while( endTime > Time.time)
		{
			transform.localScale = Vector2.Lerp( newScale , endScale, (newBounceTime - (endTime - Time.time) )/ newBounceTime );
			
			yield return null;
		}
		
		randomBounce = Random.Range( lowerRandomLimit, upperRandomLimit )/5;
		newScale = realScale - new Vector2( randomBounce, randomBounce );
		newBounceTime = bounceTime * 1.5f;
		endTime = Time.time + newBounceTime;
		
		while( endTime > Time.time)
		{
			transform.localScale = Vector2.Lerp( endScale , newScale, (newBounceTime - (endTime - Time.time) )/ newBounceTime );
			
			yield return null;
		}
		//final the final bounceing
		randomBounce = Random.Range( lowerRandomLimit, upperRandomLimit )/7;
		endScale = realScale - new Vector2( randomBounce, randomBounce );
		newBounceTime = bounceTime * 1.75f;
		endTime = Time.time + newBounceTime;
		while( endTime > Time.time)
		{
			transform.localScale = Vector2.Lerp( newScale , endScale, (newBounceTime - (endTime - Time.time) )/ newBounceTime );
			
			yield return null;
		}
		
		// finally go to the original scale
		randomBounce = Random.Range( lowerRandomLimit, upperRandomLimit )/10;
		// The last phase targets realScale itself and reuses the 1.75 × bounceTime duration, so
		// the routine ends on the original size.
		newScale = realScale;
		
		endTime = Time.time + newBounceTime;

		while( endTime > Time.time)
		{
			transform.localScale = Vector2.Lerp( endScale , newScale, (newBounceTime - (endTime - Time.time) )/ newBounceTime );
			
			yield return null;
		}
		
		yield return null;
		
	}
	
	/// <summary>
	/// Zero scale matches the starting point of the first bounce phase, so the next StartBounce
	/// grows from nothing.
	/// </summary>
	public void ResetTransform()
	{
		transform.localScale = Vector2.zero;
	}
	
	/// <summary>
	/// Looks up the SpriteRenderer on first use and caches it.
	/// </summary>
	public SpriteRenderer spriteRenderer
	{
		get
		{
			if( _spriteRenderer == null )
			{
				_spriteRenderer = GetComponent<SpriteRenderer>();
			}
			return _spriteRenderer;
		}
	}
}
