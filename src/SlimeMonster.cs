/*
 * Runs a monster that walks like the fart monster, leaves a trail of slime while its ability runs,
 * and sometimes then goes home to be removed. It keeps the base ability interval. Start adds an
 * endless idle loop; while the idle animation plays, isIdle stops MonsterLogic. FireMonsterAbility
 * asks the slime controller for slime every frame for 5 to 10 seconds, then has a one in three
 * chance of GoHome if it is not already heading home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlimeMonster : Monster 
{

    float minSlimeDuration = 5f;
    float maxSlimeDuration = 10f;

    /// <summary>
    /// True during the head inflating idle; MonsterLogic returns early while it is set.
    /// </summary>
    bool isIdle;
    protected bool goingHome;
    
    bool reachedHome;
    
    public SlimeHouse myHouse
    {
        get{ return GameController.instance.monsterController.slimeHouse;}
    }

    protected override void Start ()
    {
        base.Start();

        StartCoroutine(Idle());
    }

    protected override void MonsterLogic ()
    {
        if(GetPleased() || isIdle)
            return;
        
        // Near the target the monster eases toward it and picks a new one; otherwise it walks on.
        if( Vector2.Distance(scenePosition,new Vector2(targetXPos,targetYPos)) < pointReachedDistance)
        {
            scenePosition =  new Vector2( Mathf.Lerp(transform.position.x,targetXPos,Time.deltaTime), 
                                          Mathf.Lerp(transform.position.y,targetYPos,Time.deltaTime));
            
            FindNewTarget();
        }
        else
        {
            Move();
            FindPreferredSpeed();
            PointSpriteInWalkDirection();
        }
    }

    public void PlayJumpSound()
    {
        if( !AudioController.instance.IsSoundPlaying("Slime Monster Jump") && this.renderer.isVisible)
            AudioController.instance.PlaySoundEffectNow("Slime Monster Jump",soundLevel);
    }

    protected override void OnPleasedChange (bool state)
    {
        animator.SetBool("Pleased", state);
        if(state)
            AudioController.instance.PlaySoundEffectNow("Slime monster Happy",soundLevel);
    }

    protected override IEnumerator FireMonsterAbility ()
    {

        // A random end time between 5 and 10 seconds ahead; the loop below tries to add slime once
        // per frame until then.
        float endTime = Time.time + Random.Range(minSlimeDuration, maxSlimeDuration);

        while(endTime > Time.time)
        {
            MakeSlime();
            
            yield return null;
        }

        if(!goingHome  &&  Random.Range(0f,3f) < 1)
        {
            GoHome();
        }

        yield return null;
    }

    protected void MakeSlime()
    {
        // A null result means no slime was added, so no sound is played; the sound is also skipped
        // if it is already playing or the monster is off screen.
        if( GameController.instance.slimeController.AddNewSlime(transform.position) != null)
        {
            if(!AudioController.instance.IsSoundPlaying("Slime Monster Leaves Slime") && this.renderer.isVisible)
                AudioController.instance.PlaySoundEffectNow("Slime Monster Leaves Slime",soundLevel);
            
            PlayAbilityAnimation();
        }
    }

    protected override void StartMonsterFling ()
    {
        AudioController.instance.PlaySoundEffectNow("Slime Monster Flick Away",soundLevel);
        base.StartMonsterFling();
    }

    private IEnumerator Idle()
    {
        while(true)
        {
            // Integer Random.Range leaves out the upper bound, so pauses are 10 to 29 whole
            // seconds.
            yield return new WaitForSeconds(Random.Range(10,30));
            yield return StartCoroutine(IdleRoutine());
        }
    }

    public void DoIdle()
    {
        StartCoroutine(IdleRoutine());
    }

    private IEnumerator IdleRoutine()
    {
        AudioController.instance.PlaySoundEffectNow("Slime Monster Inflates Head",soundLevel);
        isIdle = true;
        animator.SetTrigger("Idle");
        
        // Waits a frame so the Idle trigger takes effect before the state tag is checked; the
        // monster resumes once the animator leaves the state tagged "Idle".
        yield return null;
        
        while(animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
            yield return null;
        
        isIdle = false;
    }

    public override void ExitHome ()
    {
        StartCoroutine(ExitHomeRoutine());
    }
    
    /// <summary>
    /// Starts the monster at its house with a fresh path and keeps the door open for 2 seconds.
    /// </summary>
    IEnumerator ExitHomeRoutine()
    {   
        scenePosition = (Vector2)myHouse.transform.position + new Vector2(0,0);
        
        ConstructNewPath();
        myHouse.OpenDoor();
        
        yield return new WaitForSeconds(2f);
        myHouse.CloseDoor();
    }
    
    public override void GoHome ()
    {
        StartCoroutine(GoHomeRoutine());
        goingHome = true;
    }
    
    /// <summary>
    /// Same homecoming as the fart monster's, but the door opens within 2 units of the house.
    /// </summary>
    IEnumerator GoHomeRoutine()
    {   
        ConstructNewPath(myHouse.transform.position);
        
        currentPath.Add((Vector2)myHouse.transform.position + new Vector2(0,0));

        reachedHome = false;
        OnPathReachedGoal += ReachedHome;
        
        while(!reachedHome)
        {
            if(Vector2.Distance(scenePosition,myHouse.transform.position) < 2f)
            {
                myHouse.OpenDoor();
            }
            
            yield return null;
        } 
        
        // Removes the handler once arrival is seen, then closes the door a frame later and removes
        // the monster.
        OnPathReachedGoal -= ReachedHome;
        
        yield return null;
        myHouse.CloseDoor();
        
        GameController.instance.monsterController.RemoveMonster(this);
    }
    
    void ReachedHome()
    {
        reachedHome = true;
    }
}
