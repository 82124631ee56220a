/*
 * Runs a monster that now and then walks to the nearest building, leaves a fart cloud there, and
 * sometimes then walks back to its house and is removed. Start stretches the base ability interval
 * to 30–60 seconds and begins an endless wave loop. MonsterLogic, called by the base Update, walks
 * between targets unless the monster is pleased or waving. FireMonsterAbility is run by the base
 * ability loop; once GoHome has set goingHome, later runs skip the fart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FartMonster : Monster
{
    /// <summary>
    /// Set by GoHome; later ability runs check it and do nothing.
    /// </summary>
    protected bool goingHome;

    bool reachedHome;

    /// <summary>
    /// True while the wave animation plays; MonsterLogic stops walking for that time.
    /// </summary>
    bool isWaving;


    public FartHouse myHouse
    {
        get{ return GameController.instance.monsterController.fartHouse;}
    }

    protected override void Start ()
    {
        base.Start();
        StartCoroutine(Wave());
        // The base ability loop reads these each time it picks a wait, so each wait picked after
        // Start falls between 30 and 60 seconds.
        minWaitTimeBetweenAbility = 30f;
        maxWaitTimeBetweenAbility = 60f;
    }

    protected override void MonsterLogic ()
    {
        if(GetPleased())
            return;
        
        // Near the current target the monster eases toward it and picks a new one; otherwise it
        // walks, unless a wave is playing, in which case it stands still.
        if( Vector2.Distance(scenePosition,new Vector2(targetXPos,targetYPos)) < pointReachedDistance)
        {
            scenePosition =  new Vector2( Mathf.Lerp(transform.position.x,targetXPos,Time.deltaTime), 
                                          Mathf.Lerp(transform.position.y,targetYPos,Time.deltaTime));

            FindNewTarget();
        }
        else if(!isWaving)
        {
            Move();
            FindPreferredSpeed();
            PointSpriteInWalkDirection();
        }
    }

    public void PlayFartMoveSound()
    {
        if( !AudioController.instance.IsSoundPlaying("Fart Monster - Move") && this.renderer.isVisible)
            AudioController.instance.PlaySoundEffectNow("Fart Monster - Move",soundLevel);
    }

    protected override void OnPleasedChange (bool state)
    {
        animator.SetBool("Pleased",state);
        if(state)
            AudioController.instance.PlaySoundEffectNow("Fart Monster - Happy",soundLevel);
    }

    /// <summary>
    /// Linear scan for the building nearest the monster; returns null when the game has no
    /// buildings.
    /// </summary>
    Building GetFartTarget()
    {
        List<Building> buildings = GameController.instance.buildingController.GetAllBuildingsInGame();
        float closestSoFar = float.MaxValue;
        Building bestTarget = null;
        
        foreach(Building building in buildings)
        {
            float currentDistance = Vector2.Distance(transform.position,building.scenePosition);
            
            if(currentDistance < closestSoFar)
            {
                closestSoFar = currentDistance;
                bestTarget = building;
            }
        }
        
        return bestTarget;
    }

    protected override void StartMonsterFling ()
    {
        AudioController.instance.PlaySoundEffectNow("Flick Away Fart Monster",soundLevel);
        base.StartMonsterFling();
    }

    protected override IEnumerator FireMonsterAbility ()
    {
        Debug.Log("Go go gadget fartbutt!");

        if(!goingHome)
        {
            Building fartTarget = GetFartTarget();
        
            if(fartTarget != null)
            {
                // Aims below the building's centre by half of (ySize - 1) tile heights, e.g. ySize
                // 3 with tile height 1 gives an offset of -1; the Vector2 sum converts to a
                // Vector3 with z 0.
                Vector3 fartPoint = fartTarget.scenePosition + new Vector2(0,-TheGrid.instance.gridTileHeight * (fartTarget.lockToGrid.ySize - 1)/2f);
                ConstructNewPath(fartPoint);
                
                // The base ability loop waits on this coroutine, so no new ability starts until
                // the monster arrives.
                while ( Vector2.Distance(scenePosition,fartPoint) > pointReachedDistance )
                {   
                    yield return null;
                }
                
                GameController.instance.fartCloudcontroller.AddFart(fartTarget.transform.position);
                AudioController.instance.PlaySoundEffectNow("Fart Monster - Fart",soundLevel);
                
                // After the fart, a fresh path sends the monster wandering, and the 5 second wait
                // delays the chance of going home.
                ConstructNewPath();
                yield return new WaitForSeconds(5f);
            }
            else
            {
                Debug.LogWarning(this.gameObject.name + " had no buildings to fart on");
            }

            // Random.Range(0f, 3f) <= 1 gives about a one in three chance.
            if(Random.Range(0f,3f) <= 1)
            {
                GoHome();
            }
        }
        
        yield return null;
    }

    public override void ExitHome ()
    {
        StartCoroutine(ExitHomeRoutine());
    }

    IEnumerator ExitHomeRoutine()
    {   
        // Starts the monster at its house; the door stays open for 2.5 seconds, then it waves and
        // the door closes a second later.
        scenePosition = (Vector2)myHouse.transform.position + new Vector2(0,0);
        
        ConstructNewPath();
        myHouse.OpenDoor();
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(DoWave());
        yield return new WaitForSeconds(1f);
        myHouse.CloseDoor();
    }

    public override void GoHome ()
    {
        StartCoroutine(GoHomeRoutine());
        goingHome = true;
    }

    /// <summary>
    /// Paths to the house, appends the house position as the last point, and waits for
    /// OnPathReachedGoal; the door opens within 1.5 units and closes a frame after arrival, just
    /// before the monster is removed.
    /// </summary>
    IEnumerator GoHomeRoutine()
    {   
        ConstructNewPath(myHouse.transform.position);

        currentPath.Add((Vector2)myHouse.transform.position + new Vector2(0,0));  
        
        reachedHome = false;
        OnPathReachedGoal += ReachedHome;

        while(!reachedHome)
        {

            if(Vector2.Distance(scenePosition,myHouse.transform.position) < 1.5f)
            {
                myHouse.OpenDoor();
            }

            yield return null;
        }   


        // Unsubscribes so the handler does not stay on the event after the routine ends.
        OnPathReachedGoal -= ReachedHome;
        
        yield return null;
        myHouse.CloseDoor();

        GameController.instance.monsterController.RemoveMonster(this);
        
    }

    void ReachedHome()
    {
        reachedHome = true;
    }

    private IEnumerator Wave()
    {
        while(true)
        {
            // The integer overload of Random.Range leaves out the upper bound, so waits are 10 to
            // 29 whole seconds.
            yield return new WaitForSeconds(Random.Range(10,30));
            yield return StartCoroutine(DoWave());
        }
    }

    private IEnumerator DoWave()
    {
        isWaving = true;
        animator.SetTrigger("Idle");
        
        // Waits one frame so the Idle trigger can start its transition before the state tag is
        // checked.
        yield return null;
        
        AudioController.instance.PlaySoundEffectNow("Fart Monster - Idle",soundLevel);

        // The wave ends only when the animator reaches a state tagged "Walking".
        while(!animator.GetCurrentAnimatorStateInfo(0).IsTag("Walking"))
            yield return null;
        
        isWaving = false;
    }
}
