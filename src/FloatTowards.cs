/*
 * Each frame, while the object is not dragged, the game is not paused and a target is set, eases
 * its x position toward the target's x and leaves y and z unchanged.
 */
using UnityEngine;

[RequireComponent( typeof(Dragable) )]
public class FloatTowards : PauseFunctionality
{
	protected Transform target;
	
	protected Dragable _dragable;

	
	public void SetTarget( Transform target )
	{
		this.target = target;
		// The pause subscription is added on each call, so calling SetTarget repeatedly subscribes
		// PauseGame more than once.
		GameController.instance.pauseEvent += PauseGame;
	}
	
	public bool IsObjectTetheredToTransform(Transform transform)
	{
		if( transform == target )
		{
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( dragable.BeingDragged() == false && pauseGame == false && target != null)
		{
			// Lerping by Time.deltaTime closes that fraction of the gap each frame, e.g. about
			// 1/60 of the remaining distance at 60 fps, giving an eased approach that never
			// overshoots while deltaTime stays below 1.
			transform.position = new Vector3( Mathf.Lerp( transform.position.x, target.position.x, Time.deltaTime ), transform.position.y, transform.position.z );
		}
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
