/*
 * Drives a monster that runs between path points and idles at random intervals. As its ability, it
 * chases a random citizen, tickles it for 10 to 20 seconds, then walks home and is removed. Being
 * pleased, idle or tickling stops movement and the moving sound in MonsterLogic. isIdle is set by
 * the idle, tickle-stop and pleased coroutines and cleared by Run or at the end of DoIdle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TickleMonster : Monster 
{
	private bool isIdle;
	private bool isTickle;
	
	protected override void Start()
	{
		minWaitTimeBetweenAbility = 30;
		maxWaitTimeBetweenAbility = 60;
		
		StartCoroutine(IdleAnimation());
		Run();
		
		base.Start();
	}
	
	private TickleHouse myHouse
	{
		get{return GameController.instance.monsterController.tickleHouse;}
	}
	
	protected override void MonsterLogic()
	{
		// The moving sound stops whenever the monster is not moving.
		if(GetPleased() || isIdle || isTickle)
		{
			AudioController.instance.StopPlayingSound("Tickle Monster Moving");
			return;
		}
		
		if(!AudioController.instance.IsSoundPlaying("Tickle Monster Moving")  && renderer.isVisible)
		{			
			AudioController.instance.PlaySoundEffectNow("Tickle Monster Moving", soundLevel);
		}
		
		if(Vector2.Distance(scenePosition, new Vector2(targetXPos, targetYPos)) < pointReachedDistance)
		{				
			scenePosition = new Vector2(
			Mathf.Lerp(transform.position.x, targetXPos, Time.deltaTime),Mathf.Lerp(transform.position.y, targetYPos, Time.deltaTime));
			
			// While a citizen is targeted, each reached waypoint re-paths to the citizen's current
			// spot, so the monster keeps chasing it.
			if(target != null)
			{
				ConstructNewPath(target.scenePosition);
			}
			
			FindNewTarget();
			
		}
		else
		{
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
		scenePosition = (Vector2)myHouse.transform.position + new Vector2(0f, 0f);
		ConstructNewPath();
		yield return new WaitForSeconds(2.5f);
		// Starts idling 2.5 seconds after leaving the house, without waiting for it.
		StartCoroutine(DoIdle());
	}
	
	public override void GoHome()
	{
		StartCoroutine(GoHomeRoutine());
		goingHome = true;
		
	}
	
	protected bool goingHome; 
	private bool reachedHome;
	
	/// <summary>
	/// Set by FireMonsterAbility and cleared when it ends; MonsterLogic chases it while set.
	/// </summary>
	private Citizen target;
	
	IEnumerator GoHomeRoutine()
	{
		ConstructNewPath(myHouse.transform.position);
		currentPath.Add((Vector2)myHouse.transform.position + new Vector2(0, 0));
		
		reachedHome = false;
		
		// Waits for OnPathReachedGoal, then removes the handler before removing the monster.
		OnPathReachedGoal += ReachedHome;
		
		while(!reachedHome)
		{
			
			yield return null;
		}
		OnPathReachedGoal -= ReachedHome;
		
		yield return null;
		
		GameController.instance.monsterController.RemoveMonster(this);
	}
	
	void ReachedHome()
	{
		reachedHome = true;
	}
	
	protected override void OnPleasedChange (bool state)
	{
		if(state)
		{
			AudioController.instance.PlaySoundEffectNow("Tickle Monster Happy", soundLevel);
			animator.SetTrigger("Pleased");
		}
		else
		{
			// Losing pleased plays the stop trigger, holds idle for 1 second, then runs again.
			StartCoroutine(TurnPleasedOff());
		}
	}
	
	IEnumerator TurnPleasedOff()
	{
		animator.SetTrigger("PleasedStop");
		isIdle = true;
		yield return new WaitForSeconds(1);
		Run();
	}
	
	private void Run()
	{		
		isIdle = false;
		
		animator.SetTrigger("Run");		
	}
	
	/// <summary>
	/// Multiplies pointReachedDistance to give the distance at which tickling starts.
	/// </summary>
	private float tickleDist = 2;
	void StartTickle()
	{		
		animator.SetTrigger("Tickle");
		
		isTickle = true;
	}	
	
	void EndTickle()
	{		
		animator.SetTrigger("Run");		
		
		isTickle = false;
	}
	
	IEnumerator IdleAnimation()
	{
		while(true)
		{
			// Float Range includes both ends: a wait of 10 to 20. An idle is skipped while pleased
			// or tickling.
			yield return new WaitForSeconds(Random.Range(10f, 20f));
			
			if(!GetPleased() && !isTickle)
				yield return StartCoroutine(DoIdle());
		}
	}
	
	IEnumerator DoIdle()
	{
		animator.SetTrigger("Idle");		
		
		isIdle = true;		
		
		AudioController.instance.PlaySoundEffectNow("Tickle Monster Idle", soundLevel);
		
		// The half second gives the animator time to enter the Idle-tagged state before the loop
		// tests for it.
		yield return new WaitForSeconds(0.5f);
		
		// Idles until the animator leaves any state tagged Idle, keeping the idle sound looping
		// while visible.
		while(animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
		{
			if(!AudioController.instance.IsSoundPlaying("Tickle Monster Idle")  && renderer.isVisible)
			{				
				AudioController.instance.PlaySoundEffectNow("Tickle Monster Idle", soundLevel);
			}
			
			yield return null;
		}
		
		AudioController.instance.StopPlayingSound("Tickle Monster Idle");
		
		isIdle = false;

	}
	
	protected override IEnumerator FireMonsterAbility ()
	{		
		if(!goingHome)
		{
			// When no citizen is returned, the monster skips tickling and goes straight home.
			target = GameController.instance.citizenController.GetRandomCitizen();
			
			if(target != null)
			{							
				// Waits without a time limit for MonsterLogic's chase to bring the monster within
				// tickleDist × pointReachedDistance.
				while(Vector2.Distance(scenePosition, target.scenePosition) > pointReachedDistance * tickleDist)
				{
					yield return null;
				}
					
				StartTickle();
				// Both sides enter their tickle state, and both leave it after the random
				// duration.
				target.StartTickle(this);
				
				float time = Random.Range(10f, 20f);
				float t = 0;
				while(t < time)
				{
					if(!AudioController.instance.IsSoundPlaying("Tickle Monster Tickle")  && renderer.isVisible)
					{				
						AudioController.instance.PlaySoundEffectNow("Tickle Monster Tickle", soundLevel);
					}
					
					yield return null;
					t+= Time.deltaTime;
				}
				
				AudioController.instance.StopPlayingSound("Tickle Monster Tickle");
					
				EndTickle();
				target.EndTickle();
			}
			
			
			GoHome();
		}
		
		// Cleared so MonsterLogic stops re-pathing to the citizen.
		target = null;
		yield return null;	
		
	}
}
