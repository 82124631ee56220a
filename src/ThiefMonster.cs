/*
 * Drives a monster that rolls between path points and stops to idle every so often. As its
 * ability, it chases a random sky letter, jumps, attaches its rope to the letter, then walks to
 * the thief house. At the house it hands the letter over to the house's rope and removes itself.
 * isIdle is shared between the idle coroutines, rope cutting and the ability, and stops movement
 * while set. goingHome keeps the ability from firing again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThiefMonster : Monster
{
	RopeGrapper _ropeGrapper;
	private ThiefHouse myHouse
	{
		get{return GameController.instance.monsterController.thiefHouse;}
	}

	protected bool goingHome; 
	private bool reachedHome;
	private bool isIdle;
	
	private float thiefJumpHeight = 1.5f;
	
	/// <summary>
	/// Gets the RopeGrapper on the object, adding one if there is none, and caches it.
	/// </summary>
	public RopeGrapper ropeGrapper
	{
		get
		{   
			
			if(_ropeGrapper == null)
			{
				_ropeGrapper = GetComponent<RopeGrapper>();
				if(_ropeGrapper == null)
				{
					_ropeGrapper = gameObject.AddComponent<RopeGrapper>();
				}
				
			}
			return _ropeGrapper;
		}
	}	
	
	protected override void Start()
	{
		base.Start();	
		
		// Overrides the base ability delays after base.Start.
		minWaitTimeBetweenAbility = 30;
		maxWaitTimeBetweenAbility = 60;
		
		ropeGrapper.startPointOffset = new Vector3(0,.5f,0);
		
		// Turns three times faster than the MovingActor default of 1.
		turnSpeed = 3;
		
		PlayMove();
		
		StartCoroutine(IdleAnimator());
	}
	
	protected override void MonsterLogic()
	{
		// While the rope is being cut, the thief stands idle. Nothing in this method clears isIdle
		// again.
		if(ropeGrapper.rope.CuttingInProgress())
		{
			isIdle = true;
			PlayIdle();
		}
		
		if(GetPleased())
		{
			return;
		}
		
		// On reaching the current waypoint, the thief nudges toward it and FindNewTarget picks the
		// next one.
		if(Vector2.Distance(scenePosition, new Vector2(targetXPos, targetYPos)) < pointReachedDistance)
		{				
			scenePosition = new Vector2(
				Mathf.Lerp(transform.position.x, targetXPos, Time.deltaTime),Mathf.Lerp(transform.position.y, targetYPos, Time.deltaTime));
			
			FindNewTarget();
		}
		else if(!isIdle)
		{
			
			// The roll sound starts only when it is not already playing and the thief is on
			// screen.
			if(!AudioController.instance.IsSoundPlaying("Thief Monster Roll") && renderer.isVisible)
			{				
				AudioController.instance.PlaySoundEffectNow("Thief Monster Roll", soundLevel);
			}
			
			// Move uses the direction found last frame; FindPreferredSpeed then refreshes it for
			// the next one.
			Move();
			FindPreferredSpeed();
			PointSpriteInWalkDirection();	
		}
	}
	
	
	public override void ExitHome()
	{
		StartCoroutine(ExitHomeRoutine());
	}
	
	IEnumerator ExitHomeRoutine()
	{
		// Appears at the door offset from the house, the same point GoHomeRoutine ends its path
		// on.
		scenePosition = (Vector2)myHouse.transform.position + new Vector2(.6f, .3f);
		ConstructNewPath();
		myHouse.OpenDoor();
		yield return new WaitForSeconds(1.5f);
		myHouse.CloseDoor();
		// Started without waiting, so the idle runs on its own after the door closes.
		StartCoroutine(DoIdle(2));
	}
	
	public override void GoHome()
	{
		StartCoroutine(GoHomeRoutine());
		// Once set, FireMonsterAbility does nothing on later calls.
		goingHome = true;
		
	}
	
	IEnumerator GoHomeRoutine()
	{
		ConstructNewPath(myHouse.transform.position);
		// The path ends at the door offset beyond the house position.
		currentPath.Add((Vector2)myHouse.transform.position + new Vector2(.6f, .3f));
		
		reachedHome = false;
		
		// The loop below ends only when OnPathReachedGoal fires. The handler is removed afterwards
		// so a later path goal does not touch this flag.
		OnPathReachedGoal += ReachedHome;
		
		while(!reachedHome)
		{
			// The door opens once the thief is within 1 unit of the house.
			if(Vector2.Distance(scenePosition, myHouse.transform.position) < 1)
			{
				myHouse.OpenDoor();
			}
			
			yield return null;
		}

		OnPathReachedGoal -= ReachedHome;

		// A carried letter moves to the house's rope before the thief is removed.
		if(ropeGrapper.GetAttachTo() != null)
		{
			myHouse.ropeGrapper.SetAttachTo(ropeGrapper.GetAttachTo());
			ropeGrapper.SetAttachTo(null);	
		}
		
		// One frame passes before the door closes and the monster is removed.
		yield return null;
		myHouse.CloseDoor();
		
		GameController.instance.monsterController.RemoveMonster(this);
		yield return null;
	}
	
	void ReachedHome()
	{
		reachedHome = true;
	}
	
	protected override void StartDragging ()
	{	
		// While carrying a letter, a touch toggles the rope's spell word instead of dragging.
		if(ropeGrapper.GetAttachTo() != null)
		{
			ropeGrapper.rope.ToggleSpellWord();
			return;
		}
		
		if(dragging)
			return;
		
		base.StartDragging();
		
		lastDragVector = Vector2.zero;
		isIdle = false;
	}
	
	protected override void Dragging ()
	{
		if(ropeGrapper.GetAttachTo() == null)
		{
			base.Dragging();
		}
	}
	
	protected override void StartMonsterFling ()
	{	
		AudioController.instance.PlaySoundEffectNow("Flick Away Thief Monster", soundLevel);
		PlayMove();
		
	}
	
	protected override void DoneMonsterFling ()
	{				
		base.DoneMonsterFling ();
	}
		
	IEnumerator IdleAnimator()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(10, 30));
			// Random.Range with ints excludes the maximum: waits of 10 to 29 and idles of 2 to 4.
			yield return StartCoroutine(DoIdle(Random.Range(2, 5)));
		}
	}
	
	IEnumerator DoIdle(float time)
	{
		AudioController.instance.StopPlayingSound("Thief Monster Roll");
		
		isIdle = true;
		PlayIdle();
		
		float t = 0;
		// Time is added after the yield, so the first frame counts as zero elapsed.
		while(t < time)
		{
			if(!AudioController.instance.IsSoundPlaying("Thief Monster Idle") && renderer.isVisible)
			{				
				AudioController.instance.PlaySoundEffectNow("Thief Monster Idle", soundLevel);
			}
			yield return null;
			t += Time.deltaTime;
		}
		
		AudioController.instance.StopPlayingSound("Thief Monster Idle");
		PlayMove();
		isIdle = false;
		
	}
	


	protected override IEnumerator FireMonsterAbility ()
	{		
		if(!goingHome)
		{
			List<SkyLetter> skyLetters = GameController.instance.lettersController.skyLettersInScene;
			// With no sky letters, the ability ends and the thief does not go home.
			if(skyLetters.Count == 0)
				yield break;
			
			SkyLetter target = skyLetters[Random.Range(0, skyLetters.Count)];	
			
			// The aim point sits thiefJumpHeight below the letter, so the jump reaches it.
			Vector3 targetPosition = target.transform.position + new Vector3(0, -thiefJumpHeight, 0);
			ConstructNewPath(targetPosition);
			
			
			
			
			// First phase: follow the path until within twice the reach distance, re-pathing when
			// the letter has drifted more than that from the last aim.
			while(Vector2.Distance(scenePosition, targetPosition) > pointReachedDistance * 2)
			{
				// Unity's == null is also true for a destroyed letter, which ends the ability.
				if(target == null)
					yield break;
				Vector3 actualTargetPosition = target.transform.position + new Vector3(0, -thiefJumpHeight, 0);
				if(Vector2.Distance(targetPosition, actualTargetPosition) > pointReachedDistance *2)
				{
					targetPosition = target.transform.position + new Vector3(0, -thiefJumpHeight, 0);
					ConstructNewPath(targetPosition);
				}
				
				yield return null;
			}
			
			// Second phase: steer straight at the letter's current point below it, replacing the
			// path target every frame.
			while(Vector2.Distance(scenePosition, new Vector2(targetXPos, targetYPos)) > pointReachedDistance)
			{
				if(target == null)
					yield break;
				
				targetXPos = target.transform.position.x;
				targetYPos = target.transform.position.y - thiefJumpHeight;
				yield return null;
			}			
			
			// Stops MonsterLogic from moving the thief during the jump.
			isIdle = true;
			PlayJump();			
			
			yield return new WaitForSeconds(.5f);
			
			
			// Checked again because the letter may have gone during the half-second wait.
			if(target != null)
				ropeGrapper.SetAttachTo(target.transform);

			
			yield return new WaitForSeconds(.5f);
			
			isIdle = false;
			
			GoHome();
		}
		
		
		yield return null;	
		
	}
	
	public void PlayMove()
	{
		animator.SetBool("Idle", false);
		animator.SetBool("Move", true);
	}
	
	public void PlayJump()
	{		
		AudioController.instance.StopPlayingSound("Thief Monster Roll");
		AudioController.instance.PlaySoundEffectNow("Thief Monster Jump and Grab", soundLevel);
			
		animator.SetTrigger ("Jump");
	}
	
	public void PlayIdle()
	{
		
		animator.SetBool("Move", false);
		animator.SetBool("Idle", true);
	}
	
	/// <summary>
	/// Drives the animator's Pleased flag and plays the happy sound only when becoming pleased.
	/// </summary>
	protected override void OnPleasedChange (bool isPleased)
	{
		animator.SetBool("Pleased", isPleased);
		if(isPleased)
		{
			AudioController.instance.PlaySoundEffectNow("Thief Monster Happy", soundLevel);
		}
	}	
}
