/*
 * Moves a scene object toward (targetXPos, targetYPos) with a velocity that turns gradually toward
 * the target direction. Subclasses call SetupBase once. Each frame they then call Move,
 * FindPreferredSpeed and PointSpriteInWalkDirection. The vertical position is also written to z,
 * so depth follows height, and jumpHeight lifts the sprite without changing that depth.
 */
using UnityEngine;

public class MovingActor : SceneObject 
{
	protected float targetXPos;
	protected float targetYPos;
	
	protected float preferredXSpeed;
	protected float preferredYSpeed;	
	
	protected float xSpeed;
	protected float ySpeed;
	
	protected float size;
	
	public float normalSpeed;
	protected float speed;
	
	public float jumpHeight;
	
	protected Vector2 position;
	
	protected float turnSpeed = 1;
	
	public void AddShadow()
	{
		AddShadow(new Vector2(0,0), new Vector2(1,1));
	}
	
	public void AddShadow(Vector2 offset, Vector2 scale)
	{
		GameObject shadow = Instantiate(Resources.Load("InScene/shadow", 
				typeof(GameObject))) as GameObject;
			
		shadow.GetComponent<Shadow>().Init(this, offset, scale);
	}
	
	protected void SetupBase()
	{	
		// Computed once from the starting x scale and reused as the absolute scale when the sprite
		// is flipped.
		size = transform.localScale.x * TheGrid.instance.gridTileWidth;
		
		targetXPos = transform.position.x;	
		targetYPos = transform.position.y;
		
		speed = normalSpeed;
		
		// Unsubscribed in OnDestroy so the pause event holds no destroyed actor.
		GameController.instance.pauseEvent += PauseGame;
	}
	
	protected void FindPreferredSpeed()
	{
		
		// A unit vector toward the target, e.g. 3 right and 4 up gives (0.6, 0.8). At the target,
		// Vector2.Normalize leaves it zero.
		Vector2 preferredSpeedUnit = new Vector2(targetXPos - transform.position.x, targetYPos - transform.position.y);
		preferredSpeedUnit.Normalize();
		
		preferredXSpeed = preferredSpeedUnit.x;
		preferredYSpeed = preferredSpeedUnit.y;
		
		Vector2 disperseUnit = new Vector2(preferredXSpeed, preferredYSpeed); 
		disperseUnit.Normalize();
		
		preferredXSpeed = disperseUnit.x;
		preferredYSpeed = disperseUnit.y;		
	}
				
	
	protected void PointSpriteInWalkDirection()
	{
		
		// Positive x speed flips the sprite by making its x scale negative; zero or negative keeps
		// it unflipped.
		if(xSpeed > 0)
		{
			transform.localScale = new Vector3(-size,size,1);
		}
		else 
		{
			transform.localScale = new Vector3(size,size,1);
		}		
	}
	
	protected void Move()
	{
		// The velocity closes deltaTime × turnSpeed of the gap each frame. For example, turnSpeed
		// 3 at 60 fps closes 5%.
		xSpeed = Mathf.Lerp(xSpeed, preferredXSpeed, Time.deltaTime*turnSpeed);
		ySpeed = Mathf.Lerp(ySpeed, preferredYSpeed, Time.deltaTime*turnSpeed);
			
		// An axis with no preferred speed eases its position toward the target on that axis. When
		// both axes have a direction, position carries over from the last frame rather than being
		// re-read from the transform.
		if(preferredXSpeed == 0)
		{
			position = new Vector2(Mathf.Lerp(transform.position.x,targetXPos,Time.deltaTime), transform.position.y);
		}
		
		if(preferredYSpeed == 0)
		{
			position = new Vector2(transform.position.x,Mathf.Lerp(transform.position.y,targetYPos,Time.deltaTime));
		}
		
		// Step = velocity × deltaTime × speed.
		position += new Vector2(xSpeed,ySpeed) * Time.deltaTime*speed;
		
		SetTransformPosition();
	}
	
	void OnDestroy()
	{
		GameController.instance.pauseEvent -= PauseGame;
	}
	
	protected virtual void SetTransformPosition()
	{
		// z is taken from position.y before jumpHeight is added, so a jump raises the sprite but
		// not its depth.
		transform.position = new Vector3(position.x, position.y, position.y) + new Vector3(0,jumpHeight,0);
	}
	
	
}
