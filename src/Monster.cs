/*
 * Abstract base for monsters that walk, use a timed ability, accept items and can be dragged and
 * flung. Start sets up the creature and adds a Dragable and a CircleCollider2D whose drag events
 * drive the fling. SetupMonster applies the data and starts the ability loop, which keeps waiting
 * a random interval and then runs the subclass's FireMonsterAbility to its end. Update runs
 * MonsterLogic unless paused. Any item except none pleases the monster for pleasedTimer seconds;
 * when that runs out it is unpleased, wants an ant again and is sent home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Clickable))]
public abstract class Monster : Creature
{
    /// <summary>
    /// Returns none until SetupMonster has supplied data.
    /// </summary>
    public MonsterDatabase.MonsterType monsterType {
        get {
            if(_monsterData == null)
                return MonsterDatabase.MonsterType.none;

            return _monsterData.monsterType;
        }
    }

    /// <summary>
    /// Seconds a monster stays pleased after receiving an item.
    /// </summary>
    protected float pleasedTimer = 30f;

    protected MonsterData _monsterData{ get; set;}

    protected float minWaitTimeBetweenAbility = 5;
    protected float maxWaitTimeBetweenAbility = 10;

    protected SpriteRenderer _spriteRenderer;
    public SpriteRenderer spriteRenderer
    {
        get{ 
                if(_spriteRenderer == null)
                _spriteRenderer = GetComponent<SpriteRenderer>();

                return _spriteRenderer; 
            }
        set{ 
                
                if(_spriteRenderer == null)
                _spriteRenderer = GetComponent<SpriteRenderer>();

                _spriteRenderer = value;
            }
    }

    protected CircleCollider2D _circleCollider;
    public CircleCollider2D circleCollider
    {
        get{ return _circleCollider;}
        set{ _circleCollider = value; }
    }

    protected bool dragging;
    protected Dragable _dragable;
    public Dragable dragable
    {
        get{ return _dragable; }
        set{ _dragable = value; }
    }
    protected ParticleSystem pleasedParticles;
    protected Vector2 lastDragVector = Vector2.zero;

    bool pleasedMonster = false;

    /// <summary>
    /// On the start screen effects play at 20% of the sound volume.
    /// </summary>
    protected float soundLevel
    {
        get{ return GameController.instance.isStartScreen ? 
            AudioController.instance.soundVolume * 0.2f : AudioController.instance.soundVolume; }
    }
    public bool GetPleased()
    {
        return pleasedMonster;
    }

    /// <summary>
    /// Each call with true starts its own PleasedTimer, which later sets pleased back to false and
    /// calls GoHome.
    /// </summary>
    public void SetPleased(bool value)
    {
        pleasedMonster = value;
        pleasedParticles.enableEmission = value;
        OnPleasedChange(value);
        if(value)
            StartCoroutine(PleasedTimer());
    }

    IEnumerator PleasedTimer()
    {
        yield return new WaitForSeconds(pleasedTimer);
        SetPleased(false);
        wantsItemType = ItemDatabase.Noun.ant;
        GoHome();
    }

    protected override void PauseGame (bool pause)
    {
        base.PauseGame(pause);
        // The animator is off while paused, so animations freeze along with MonsterLogic.
        animator.enabled =! pause;
    }

    protected virtual void Start ()
    {
        SetupBase();
        SetupDragable();
    }

    /// <summary>
    /// Expects child transforms named "item" and "PleasedParticles"; particles start off until the
    /// monster is pleased.
    /// </summary>
    public void SetupMonster(MonsterData monsterData)
    {
        _monsterData = monsterData;

        spriteRenderer.sprite = _monsterData.sprite;
        normalSpeed = monsterData.speed;
        animatorController = monsterData.animator;

        StartCoroutine(MonsterAbilityCoroutine());

        itemSpriteRenderer = transform.FindChild("item").GetComponent<SpriteRenderer>();
        pleasedParticles = transform.FindChild("PleasedParticles").GetComponent<ParticleSystem>();
        pleasedMonster = false;
        pleasedParticles.enableEmission = false;
    }

    protected virtual void OnPleasedChange(bool state)
    {
    }

    protected virtual void RemoveMonster()
    {
        GameController.instance.monsterController.RemoveMonster(this);
    }

    void Update () 
    {
        if(!pauseGame)
            MonsterLogic();
    }

    public virtual void ExitHome()
    {
        Debug.LogWarning("Override in derived class");
    }

    public virtual void GoHome()
    {
        Debug.LogWarning("Override in derived class");
    }

    protected virtual void MonsterLogic()
    {
    }

    protected void PlayAbilityAnimation()
    {
    }

    /// <summary>
    /// Any item type is accepted.
    /// </summary>
    public override bool WantsItem(ItemDatabase.Noun itemType)
    {
        return true;
    }

    protected abstract IEnumerator FireMonsterAbility();

    /// <summary>
    /// Yielding on the started coroutine waits for the ability to end before the next wait, so
    /// abilities never overlap; with the base 5–10 seconds, a run ending at time 100 starts the
    /// next between 105 and 110.
    /// </summary>
    protected virtual IEnumerator MonsterAbilityCoroutine()
    {
        while(true)
        {
            yield return new WaitForSeconds( Random.Range(minWaitTimeBetweenAbility,maxWaitTimeBetweenAbility));
            yield return StartCoroutine(FireMonsterAbility());
            yield return null;
        }
    }

    /// <summary>
    /// Pleasing the monster clears its wanted item, spawns 5 coins at its position and cleans up
    /// items attached to it; none is refused and returns false.
    /// </summary>
    public override bool ReceiveItem(ItemDatabase.Noun itemType)
    {
        if(itemType != ItemDatabase.Noun.none)
        {
            SetPleased(true);
            wantsItemType = ItemDatabase.Noun.none;
            
            CoinController.instance.SpawnCoins(new Vector3(transform.position.x,transform.position.y,0f),5);
            
            GameController.instance.itemController.CleanupItemsAttachedToTransform(transform);
            return true;
        }
        return false;
    }

    protected void SetupDragable()
    {
        dragable = gameObject.AddComponent<Dragable>();
        circleCollider = gameObject.AddComponent<CircleCollider2D>();
        // The collider is a 0.5 radius circle centred 0.33 units above the pivot.
        circleCollider.radius = 0.5f;
        circleCollider.center = new Vector2(0,0.33f);

        SubscribeToEvents();
    }
            
    protected void SubscribeToEvents()
    {
        dragable.StartDragEvent += StartDragging;
        dragable.BeingDraggedEvent += Dragging;
        dragable.StopDragEvent += StoppedDragging;
    }
        
    protected void UnsubscribeToEvents()
    {
        dragable.StartDragEvent -= StartDragging;
        dragable.BeingDraggedEvent -= Dragging;
        dragable.StopDragEvent -= StoppedDragging;
    }

    protected virtual void StartDragging()
    {
        //already dragging? Abort mission! Abort mission!
        if(dragging)
            return;

        //a drag has started, bring the monster to the front
        transform.position = new Vector3( transform.position.x, transform.position.y, -1);
        position = transform.position;
        dragging = true;

        timeStartedDragging = Time.time;

        // Starts a fresh history for this drag's fling.
        flingPositionsHistory = new List<FlingPosition>();
    }
        
    protected virtual void Dragging()
    {
        //Since we're using ortho, we don't do any z calc stuff for drag, we just use straight shot mouse->world pos
        position = HelperFunctions.ScreenPointToWorldPosition(dragable.GetMouseTouch().position);
        
        SetTransformPosition();
        
        flingPositionsHistory.Add(new FlingPosition(position));
        // Only positions from the last 0.2 seconds are kept, so the fling follows the final motion
        // of the drag.
        flingPositionsHistory.RemoveAll(a => Time.time - a.time > 0.2f);
    }
        
    protected virtual void StoppedDragging()
    {
        //something is cancelling our drag, wuss...
        if(dragging && !flinging && Time.time - timeStartedDragging > 0.1f)
        {
            StartMonsterFling();

            FlingPosition first = flingPositionsHistory[0];
            FlingPosition last = flingPositionsHistory[ flingPositionsHistory.Count - 1];
            // Velocity comes from the oldest and newest kept positions, the movement over at most
            // the last 0.2 seconds.
            Vector2 flingVector = last.position - first.position;
            float flingTime = last.time - first.time;
            
            StartCoroutine( DoMonsterFling(flingVector, flingTime));
        }
        else if(!flinging)
            dragging = false;
    }

    protected virtual void StartMonsterFling ()
    {
    }

    //tracks drag positions with time attached so we can calc the fling vector when we flick the monster off the scene
    public class FlingPosition
    {
        public Vector2 position;
        public float time;
        
        public FlingPosition(Vector2 _position)
        {
            position = _position;
            time = Time.time;
        }
    }

    protected bool flinging;

    float timeStartedDragging;
    List<FlingPosition> flingPositionsHistory;

    protected IEnumerator DoMonsterFling(Vector2 flingVector, float time)
    {
        flinging = true;
        
        // Half the release speed becomes the travel distance: moving (2, 0) in 0.1 seconds gives
        // (10, 0), so the target is 10 units to the right.
        Vector2 velocity = flingVector/time * 0.5f;
        
        Vector2 startPosition = position;
        Vector2 targetPosition = startPosition + velocity;
        float t = 0;
        
        // t grows by frame time, so the eased movement lasts about one second.
        while(t < 1)
        {
            position = new Vector2( Ease.SinOut(startPosition.x, targetPosition.x, t/1f), Ease.SinOut(startPosition.y, targetPosition.y, t/1f));
            SetTransformPosition();
            
            yield return null;
            t += Time.deltaTime;
        }
        
        transform.position = targetPosition;
        position = targetPosition;
        
        DoneMonsterFling();
    }

    protected virtual void DoneMonsterFling ()
    {
        dragging = false;
        flinging = false;

        // A monster landing outside the level bounds is removed.
        if(!MainCameraControls.instance.levelSize.Contains(position))
        {
            GameController.instance.monsterController.RemoveMonster(this);
        }
    }
}
