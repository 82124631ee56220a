/*
 * Drives a citizen that wanders between movement targets while visible, can be handed a random
 * item need, turns sad if the need stays open for timeTillSad seconds, and turns happy for a while
 * when it receives the wanted item. Dragging a citizen with no need picks it up. On release it
 * falls through an animator state tagged "Dropped", or first flies to the nearest grid tile if
 * dropped off the grid or on an impassable tile. While a need is open, clicking the thought bubble
 * or starting a drag opens or resets a spell word in the letters controller instead. SetupCitizen
 * must run first, because it stores the data that citizenType and the animator read and it
 * subscribes the drag and click handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Citizen : Creature
{
    public System.Action ReceiveItemEvent;

    /// <summary>
    /// Stays null until SetupCitizen, so citizenType reports None for a citizen that has not been
    /// set up.
    /// </summary>
    protected CitizenData _citizenData { get; set; }
    public CitizenDatabase.CitizenType citizenType
    {
        get
        {
            if (_citizenData == null)
            {
                return CitizenDatabase.CitizenType.None;
            }
            return _citizenData.citizenType;
        }
    }

    private CitizenAnimator _citizenAnimator;
    public CitizenAnimator citizenAnimator
    {
        get
        {
            if (_citizenAnimator == null)
            {
                _citizenAnimator = GetComponentInChildren<CitizenAnimator>();
            }
            return _citizenAnimator;
        }
    }


    protected Dragable _dragable;
    public Dragable dragable
    {
        get
        {
            if(_dragable == null)
            {
                _dragable = GetComponent<Dragable>();
            }
            return _dragable;
        }
    }

    public HighlightableObject itemHighlight;
    /// <summary>
    /// Cleared to null when the wanted item is received.
    /// </summary>
    public List<int> missingLettersInSpellwordIndex;

    /// <summary>
    /// Set only when a drag starts with no open need, and cleared at the end of Fall; Update skips
    /// all movement while it is set.
    /// </summary>
    private bool beingDragged = false;
    public int citizenID;
    public Clickable itemClickable;

    /// <summary>
    /// Counts down in Update; CanGetNeed refuses a new need while it is above zero, and ReceiveItem
    /// sets it to 4 seconds in the tutorial or 10 otherwise.
    /// </summary>
    protected float _happyTime;
    public float happyTime
    {
        get
        {
            return _happyTime;
        }
        set
        {
            _happyTime = value;
        }
    }
    public float timeTillSad;

    public GameObject coinPrefab;
    public float happySpeed;
    public float sadSpeed;

    private List<Renderer> _rendererInChildren;
    public List<Renderer> rendererInChildren
    {
        get
        {
            if(_rendererInChildren == null)
            {
                _rendererInChildren = new List<Renderer>(gameObject.GetComponentsInChildren<Renderer>());
            }
            return _rendererInChildren;
        }
    }

    /// <summary>
    /// True if any child renderer is visible to a camera; the renderer list is built once on first
    /// use, so renderers added later are not checked.
    /// </summary>
    public bool isVisible
    {
        get
        {
            foreach (Renderer renderer in rendererInChildren)
            {
                if (renderer.isVisible)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Pausing also stops drags and freezes the animator; unpausing re-enables both.
    /// </summary>
    protected override void PauseGame(bool pause)
    {
        base.PauseGame(pause);
        dragable.enabled = !pause;
        citizenAnimator.animator.enabled = !pause;
    }

    public void SetupCitizen(CitizenData citizenData)
    {
        // The data is stored before SetupAnimation because the animator is set up from
        // _citizenData.
        SetupBase();
        SetupCreature();

        _citizenData = citizenData;
        SetupAnimation();

        // Starts with no need, so the citizen can be picked up and is eligible for CanGetNeed.
        wantsItemType = ItemDatabase.Noun.none;
        dragable.StartDragEvent += StartDrag;
        dragable.StopDragEvent += EndDrag;
        dragable.BeingDraggedEvent += DuringDrag;
        itemClickable.interAct += ClickedItem;
        tryToStayOnScreen = true;

        turnSpeed = 3f;
    }

    private void SetupAnimation()
    {
        citizenAnimator.SetupAnimation(_citizenData);
    }

    private bool isFlying = false;
    private bool beingTickled = false;

    private void Update()
    {
        // Off-screen or paused citizens do nothing here, including the happyTime countdown.
        if (isVisible && !pauseGame)
        {
            if (!beingDragged && !beingTickled)
            {
                // Once within pointReachedDistance of the target, the citizen eases a little
                // toward it and picks a new target; otherwise it keeps walking.
                if (Vector2.Distance(scenePosition, new Vector2(targetXPos, targetYPos)) < pointReachedDistance)
                {
                    scenePosition = new Vector2(Mathf.Lerp(transform.position.x, targetXPos, Time.deltaTime), Mathf.Lerp(transform.position.y, targetYPos, Time.deltaTime));
                    FindNewTarget();
                }
                else
                {
                    Move();
                    FindPreferredSpeed();
                    PointSpriteInWalkDirection();
                }
                if (happyTime > 0)
                {
                    happyTime -= Time.deltaTime;
                }
                ThoughtBubbleOrientation();
            }
        }
    }

    /// <summary>
    /// The bubble's local x scale mirrors the body's, so a flipped body (negative x) times the
    /// bubble's -1 keeps the bubble reading the right way round.
    /// </summary>
    public void ThoughtBubbleOrientation()
    {
        if (transform.localScale.x > 0f)
        {
            itemClickable.transform.localScale = new Vector3 (1, 1, 1);
        }
        else
        {
            itemClickable.transform.localScale = new Vector3 (-1, 1, 1);
        }
    }

    /// <summary>
    /// Callers are expected to check CanGetNeed first; this picks a need from the learning pool and
    /// starts the sad countdown.
    /// </summary>
    public void GiveRandomNeed()
    {   
        wantsItemType = GetRandomAvailableItemType ();
        StartCoroutine(SadAnimationTimer());
    }

    public bool CanGetNeed()
    {
        if(isVisible && wantsItemType == ItemDatabase.Noun.none && happyTime <= 0f && !isFlying && !GameController.instance.isOnlineSpectator)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Polls each frame until timeTillSad has passed, then plays sad only if the need is still
    /// open; ReceiveItem's StopAllCoroutines cancels it.
    /// </summary>
    protected IEnumerator SadAnimationTimer()
    {
        float endTime = Time.time + timeTillSad;
        while(endTime >= Time.time)
        {
            yield return null;
        }
        if (wantsItemType != ItemDatabase.Noun.none)
        {
            SadAnimation();
        }

        yield return null;
    }

    protected void SadAnimation()
    {
        citizenAnimator.playanimation = CitizenAnimator.playAnimation.sad;
    }

    public void HappyAnimationAccesser()
    {
        StartCoroutine(HappyAnimation());
    }

    /// <summary>
    /// Runs the happy animation at happySpeed for 5 seconds, then returns to normalSpeed and
    /// walking.
    /// </summary>
    protected IEnumerator HappyAnimation()
    {
        citizenAnimator.playanimation = CitizenAnimator.playAnimation.happy;

        speed = happySpeed;
        yield return new WaitForSeconds(5);
        speed = normalSpeed;
       
        citizenAnimator.playanimation = CitizenAnimator.playAnimation.walk;
    }


    /// <summary>
    /// The click is consumed only when a need is open; otherwise it is left for other handlers.
    /// </summary>
    protected void ClickedItem(MouseTouchState mouseTouchState, ref bool used)
    {
        if (wantsItemType != ItemDatabase.Noun.none)
        {
            CitizenItemCheck();
            used = true;
        }
    }

    void StartFlight()
    {
        StartCoroutine(Flight());
    }

    /// <summary>
    /// Flies to a point 0.5 above the nearest grid tile and moves each frame until within
    /// pointReachedDistance, then starts Fall; isFlying blocks CanGetNeed meanwhile.
    /// </summary>
    IEnumerator Flight()
    {
        isFlying = true;
        Vector2 flyTo = TheGrid.instance.GetNearestGridTile(position).transform.position + new Vector3(0, 0.5f);
        targetXPos = flyTo.x;
        targetYPos = flyTo.y;
        citizenAnimator.playanimation = CitizenAnimator.playAnimation.fly;

        while (Vector2.Distance(position, flyTo) > pointReachedDistance)
        {
            Move();
            FindPreferredSpeed();
            PointSpriteInWalkDirection();
            yield return null;
        }
        StartCoroutine(Fall());
        isFlying = false;
    }

    /// <summary>
    /// With an open need, a drag does not pick the citizen up: beingDragged stays false, so
    /// DuringDrag and EndDrag ignore it, and the drag works as an item check.
    /// </summary>
    public void StartDrag()
    {
        if (wantsItemType == ItemDatabase.Noun.none)
        {
            beingDragged = true;
            citizenAnimator.playanimation = CitizenAnimator.playAnimation.pickedup;
        }else
        {
            CitizenItemCheck();
        }
    }

    public void EndDrag()
    {
        if (!beingDragged)
            return;
        // Syncs the logical position with where the drag left the transform before choosing to fly
        // or fall.
        position = new Vector2(transform.position.x, transform.position.y);
        // Cancels any running happy, sad-timer, tickle, flight or fall coroutine so only the new
        // landing sequence runs.
        StopAllCoroutines();
        if (TheGrid.instance.GetTileAtWorldPosition(scenePosition) == null || !TheGrid.instance.GetTileAtWorldPosition(scenePosition).isPassable)
        {
            StartFlight();
        }else
        {
            StartCoroutine(Fall());
        }
    }

    /// <summary>
    /// Places the citizen 1.5 body widths beside the monster, on the side set by the monster's x
    /// scale, and 0.2 lower. For example, scale 1 and width 1 give an offset of (-1.5, -0.2).
    /// </summary>
    public void StartTickle(TickleMonster monster)
    {
        StartCoroutine(Tickle());
        position = monster.scenePosition +
        new Vector2(monster.transform.localScale.x * -citizenAnimator.bodyRenderer.bounds.size.x * 1.5f, -0.2f);
        SetTransformPosition();
    }

    public void EndTickle()
    {
        beingTickled = false;
    }

    /// <summary>
    /// Remembers the animation that was playing and restores it once EndTickle clears beingTickled.
    /// </summary>
    IEnumerator Tickle()
    {
        beingTickled = true;
        CitizenAnimator.playAnimation oldAnimation = citizenAnimator.playanimation;
        citizenAnimator.playanimation = CitizenAnimator.playAnimation.tickled;

        while (beingTickled)
        {
            yield return null;
        }
        citizenAnimator.playanimation = oldAnimation;
    }

    /// <summary>
    /// Switches to walk, then waits until the animator reaches a state tagged "Dropped", and moves
    /// down 3 units per second for as long as that state lasts.
    /// </summary>
    IEnumerator Fall()
    {
        citizenAnimator.playanimation = CitizenAnimator.playAnimation.walk;

        while (!citizenAnimator.animator.GetCurrentAnimatorStateInfo(0).IsTag("Dropped"))
        {
            yield return null;
        }
        while (citizenAnimator.animator.GetCurrentAnimatorStateInfo(0).IsTag("Dropped"))
        {
            position = new Vector2(transform.position.x, transform.position.y - 3 * Time.deltaTime);
            SetTransformPosition();
            yield return null;
        }

        // Movement resumes only here, once the drop has finished.
        beingDragged = false;

        Debug.Log("new pathfinding");
        ConstructNewPath();
        // Setting the target to the current position makes the next Update see it as reached and
        // pick a new target.
        targetXPos = scenePosition.x;
        targetYPos = scenePosition.y;
    }

    public void DuringDrag()
    {
        if (!beingDragged)
            return;
        // Keeps the citizen one unit below the drag point so the pointer holds it from above.
        transform.position = dragable.draggablePosition + new Vector3(0, -1);
    }

    /// <summary>
    /// Only the wanted item is accepted; any other item returns false and changes nothing.
    /// </summary>
    public override bool ReceiveItem(ItemDatabase.Noun itemType)
    {
        if (wantsItemType == itemType)
        {
            Spellword spell = GameController.instance.lettersController.spellword;
            // Quits the active spell word only if it belongs to this citizen.
            if (spell != null && spell.citizen != null && spell.citizen == this)
            {
                spell.Quit();
            }
            Debug.Log("Citizen " + gameObject.name + " received item " + itemType);
            // Stops the sad timer and any other coroutine before starting the happy run.
            StopAllCoroutines();
            StartCoroutine(HappyAnimation());
            happyTime = TutorialController.instance.tutorialRunning ? 4 : 10;
            wantsItemType = ItemDatabase.Noun.none;
            GameController.instance.itemController.CleanupItemsAttachedToTransform(transform);

            if (ReceiveItemEvent != null)
            {
                ReceiveItemEvent();
            }

            missingLettersInSpellwordIndex = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clicks on the body itself do nothing; needs are handled through itemClickable.
    /// </summary>
    protected override void ClickedCreature()
    {
    }

    /// <summary>
    /// Toggles the spell word: it creates one for the current need if none is tied to this
    /// transform, or resets the existing one.
    /// </summary>
    private void CitizenItemCheck()
    {
        if (wantsItemType != ItemDatabase.Noun.none)
        {
            if (!GameController.instance.lettersController.IsSpellwordTiedToTransform(transform))
            {
                GameController.instance.lettersController.CreateNewSpellWordFromItemType(wantsItemType, this);
            }
            else
            {
                GameController.instance.lettersController.ResetSpellWord();
            }
        }
    }

    protected ItemDatabase.Noun GetRandomAvailableItemType()
    {
        return GameController.instance.wordController.GetNeedFromLearningPool();
    }
}
