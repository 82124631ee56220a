/*
 * Runs a full-screen reveal for unlocked buildings, roads, letters, items and citizens, then flies
 * the revealed sprites to their places in the scene. Unlock objects are queued through
 * ActivateUnlockObjects and shown one guiType group at a time; each Activate method sets the
 * state, fades the background in, animates the sprites and starts an auto-dismiss timer. A click
 * after half a second, or the end of the timer, calls ContinueGameFlow, which starts the flight
 * and sets moveRoutine. The end-of-move events hooked in Setup return the state to inActive and,
 * for every screen but buildings, show the next queued group, so Setup must run before any screen
 * opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnlockGUI : MonoBehaviour
{
    /// <summary>
    /// The state gates new screens, since only inActive lets an Activate method open one, and it
    /// picks the branch in ContinueGameFlow; the values 10 to 14 also serve as the guiType each
    /// UnlockObject carries to choose its screen.
    /// </summary>
    public enum UnlockGUIState
    {
        inActive = 0,
        moveRoutine = 1,
        buildingsActive = 10,
        lettersActive = 11,
        itemsActive = 12,
        citizenActive = 13,
        roadActive = 14
    }
    protected UnlockGUIState unlockGUIState = UnlockGUIState.inActive;

    /// <summary>
    /// Handed by value to each Unlock_Sprite in SetupUnlock; a value changed later reaches the
    /// sprites only if SetupUnlock runs again.
    /// </summary>
    public float controlPointDistance = 0f;
    public float moveTime = 0f;
    /// <summary>
    /// Seconds a screen stays up before ShowScreenTimer dismisses it without a click.
    /// </summary>
    public float showScreenTime;
    
    public ParticleEmitter[] particleEffects;

    protected bool hasBeenSetup = false;
    /// <summary>
    /// Time.time when the current screen opened; Update ignores clicks within 0.5 seconds of it.
    /// </summary>
    private float openedTime;

    #region BUILDINGS
    public SpriteRenderer buildingBackgroundSprite;
    public HighlightableObject buildingBackgroundHightlight;
    public Unlock_Sprite buildingUnlockObject;
    #endregion

    #region CITIZENS
    public SpriteRenderer citizenBackgroundSprite;
    public HighlightableObject citizenBackgroundHighlight;
    public List<Unlock_Sprite> citizenUnlockSprites;
    #endregion

    #region ITEMS
    public SpriteRenderer itemBackgroundSprite;
    public HighlightableObject itemBackgroundHighlight;
    public List<Unlock_Sprite> itemUnlockSprites;
    #endregion

    #region LETTERS
    public SpriteRenderer lettersBackgroundSprite;
    public HighlightableObject lettersBackgroundHighlight;
    public Color lettersHightlightColor;
    public List<Unlock_Sprite> lettersUnlockSprites;
    #endregion

    #region ROAD
    public SpriteRenderer roadBackgroundSprite;
    public HighlightableObject roadBackgroundHightlight;
    public Unlock_Sprite roadUnlockObject;
    #endregion

    /// <summary>
    /// The queue of unlocks still waiting, and the group of one guiType now on screen;
    /// CloseAnimationUnlockObjects pairs the i-th active object's moveToPosition with the i-th
    /// sprite.
    /// </summary>
    protected List<UnlockObject> unlockObjects = new List<UnlockObject>();
    protected List<UnlockObject> activeUnlockObjects = new List<UnlockObject>();

    private void Update()
    {
        if (unlockGUIState != UnlockGUIState.inActive)
        {
            // Any left click counts, but only while a screen is up or moving and at least half a
            // second after OnActivated, so a click landing as the screen opens does not dismiss
            // it.
            if (Input.GetMouseButtonDown(0) && Time.time - openedTime > 0.5f) 
            {
                ContinueGameFlow();
            }
        }
    }

    /// <summary>
    /// Configures every sprite, hooks the end-of-move events and hides all five screens; without it
    /// no finish handler would ever run and the state would stay in moveRoutine.
    /// </summary>
    public void Setup()
    {
        hasBeenSetup = true;

        SetupUnlock();
        SubscribeToUnlockSprites();
        
        // setup road
        SetRoadState(false);

        // setup building
        SetBuildingState(false);

        // setup letters
        SetUnlockSpritesState(false, lettersBackgroundSprite, lettersUnlockSprites);

        // setup items
        SetUnlockSpritesState(false, itemBackgroundSprite, itemUnlockSprites);

        // setup citizens
        SetUnlockSpritesState(false, citizenBackgroundSprite, citizenUnlockSprites);
    }

    public void SetupUnlock()
    {
        buildingUnlockObject.SetupUnlockSprite(moveTime, controlPointDistance);
        // Only the building sprite gets this extra end-scale increase.
        buildingUnlockObject.endScaleIncrease = 0.25f;

        roadUnlockObject.SetupUnlockSprite(moveTime, controlPointDistance);

        SetupUnlockSprites(lettersUnlockSprites);
        SetupUnlockSprites(itemUnlockSprites);
        SetupUnlockSprites(citizenUnlockSprites);
    }

    protected void SetupUnlockSprites(List<Unlock_Sprite> unlockSprites)
    {
        for (int i = 0; i < unlockSprites.Count; i++)
        {
            unlockSprites[i].SetupUnlockSprite(moveTime, controlPointDistance);
        }
    }

    /// <summary>
    /// Each list raises its finished callback from element 0 alone, so a group counts as done when
    /// sprite 0 ends its move, even if sprites started later are still moving; an empty list throws
    /// here.
    /// </summary>
    protected void SubscribeToUnlockSprites()
    {
        buildingUnlockObject.endMoveRoutineEvent += FinishedMovingBuildingUnlock;
        roadUnlockObject.endMoveRoutineEvent += FinishedMovingRoadUnlock;
        lettersUnlockSprites[0].endMoveRoutineEvent += FinishedMovingLettersUnlock;
        itemUnlockSprites[0].endMoveRoutineEvent += FinishedMovingItemsUnlock;
        citizenUnlockSprites[0].endMoveRoutineEvent += FinishedMovingCitizensUnlock;
    }
    protected void UnSubscribeToUnlockSprites()
    {
        buildingUnlockObject.endMoveRoutineEvent -= FinishedMovingBuildingUnlock;
        roadUnlockObject.endMoveRoutineEvent -= FinishedMovingRoadUnlock;
        lettersUnlockSprites[0].endMoveRoutineEvent -= FinishedMovingLettersUnlock;
        itemUnlockSprites[0].endMoveRoutineEvent -= FinishedMovingItemsUnlock;
        citizenUnlockSprites[0].endMoveRoutineEvent -= FinishedMovingCitizensUnlock;
    }

    #region General Functions

    /// <summary>
    /// Shared exit for clicks and ShowScreenTimer. Each branch sets moveRoutine through its Move
    /// method, so a second trigger for the same screen falls into the no-op case.
    /// </summary>
    protected void ContinueGameFlow()
    {
        switch (unlockGUIState)
        {
            case UnlockGUIState.inActive:
            case UnlockGUIState.moveRoutine:
                // don't do anything, this is okay to have here...
                  break;

            case UnlockGUIState.buildingsActive:
                // Buildings fly to the builder; unlike the other branches this one keeps the game
                // paused, and FinishedMovingBuildingUnlock later opens the builder.
                MoveBuildingToPosition(MainGUI.instance.builder.transform.position);
                MainGUI.instance.FadebackgroundOut();
                StopParticles();
                break;

            case UnlockGUIState.lettersActive:
                MoveLettersToPosition();
                MainGUI.instance.ResetUnlockObjects();
				// Unpauses for letters, items and citizens too, though in this class only the
				// building and road screens pause on opening.
				GameController.instance.PauseGame(false);
                StopParticles();
                break;

            case UnlockGUIState.itemsActive:
                MoveItemsToPosition();
                MainGUI.instance.ResetUnlockObjects();
				GameController.instance.PauseGame(false);
                StopParticles();
                break;

            case UnlockGUIState.citizenActive:
                MoveCitizensToPosition();
                MainGUI.instance.ResetUnlockObjects();
				GameController.instance.PauseGame(false);
                StopParticles();
                break;

            case UnlockGUIState.roadActive:
                // The road sprite flies toward the shop button.
                MoveRoadToPosition(MainGUI.instance.shopButton.transform.position);
                MainGUI.instance.ResetUnlockObjects();
				GameController.instance.PauseGame(false);
                StopParticles();
                break;

            default:
                Debug.LogWarning("Case not added yet, do so here if something should happen when pressing the screen");
                break;
        }
        
    }

    /// <summary>
    /// Common opening step for every screen: starts the particles, records openedTime for the click
    /// delay in Update and plays the level-up sound.
    /// </summary>
    private void OnActivated()
    {
        // start particles
        StartParticles();
        openedTime = Time.time;

        AudioController.instance.PlaySoundEffectNow("General Level Up");
    }

    private void StartParticles()
    {
        foreach (var p in particleEffects)
        {
            p.enabled = true;
        }
    }

    private void StopParticles()
    {
        foreach (var p in particleEffects)
        {
            // Live particles are cleared before the emitter is disabled, so none remain visible
            // once the screen closes.
            p.ClearParticles();
            p.enabled = false;
        }
    }

    /// <summary>
    /// Copies the list, so the RemoveAll in CheckRemainingUnlockObjects does not alter the caller's
    /// list, then tries to show the first group.
    /// </summary>
    public void ActivateUnlockObjects(List<UnlockObject> unlockObjs)
    {
        unlockObjects = new List<UnlockObject>(unlockObjs);
        CheckRemainingUnlockObjects();
    }

    /// <summary>
    /// Does nothing while a screen is up or moving, or when the queue is empty. Otherwise it takes
    /// the guiType of the first queued object and moves every object of that type into
    /// activeUnlockObjects in queue order. Example: the queue [letter A, item B, letter C] shows A
    /// and C on the letters screen and leaves [item B]; when the letters finish moving, this runs
    /// again and shows B.
    /// </summary>
    protected void CheckRemainingUnlockObjects()
    {
        if (unlockGUIState == UnlockGUIState.inActive && unlockObjects != null && unlockObjects.Count >= 1)
        {
            UnlockGUIState guiState = unlockObjects[0].guiType;
            activeUnlockObjects = new List<UnlockObject>(unlockObjects.FindAll(o => o.guiType == guiState));
            unlockObjects.RemoveAll(o => o.guiType == guiState);
            switch (guiState)
            {
                // Building and road objects leave the queue here without opening a screen; those
                // screens open only through ActivateUnlockedBuilding and ActivateUnlockedRoad.
                case UnlockGUIState.buildingsActive:
                    break;
                case UnlockGUIState.citizenActive:
                    ActivateUnlockedCitizenObjects(activeUnlockObjects);
                    break;
                case UnlockGUIState.itemsActive:
                    ActivateUnlockedItemObjects(activeUnlockObjects);
                    break;
                case UnlockGUIState.lettersActive:
                    ActivateUnlockedLetterObjects(activeUnlockObjects);
                    break;
                case UnlockGUIState.roadActive:
					break;
            }
        }
    }

    /// <summary>
    /// Spins each sprite three full turns (1080 degrees) while scaling it up, starting each one 0.1
    /// to 0.2 seconds after the one before.
    /// </summary>
    protected IEnumerator OpenAnimationUnlockObjects(List<Unlock_Sprite> unlockObjects)
    {
        for (int i = 0; i < unlockObjects.Count; i++)
        {
            unlockObjects[i].RotateObject(1080f);
            unlockObjects[i].ScaleObjectUp();
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }
        yield return null;
    }

    /// <summary>
    /// Shared dismissal for the list screens: moveRoutine blocks further clicks, the staggered
    /// flight starts and the background hides at once. A scale of 0 makes each sprite shrink with
    /// ScaleObjectDown; any other value scales it to that size.
    /// </summary>
    public void MoveUnlockObjectsToPosition(List<Unlock_Sprite> unlockSprites, SpriteRenderer background, float scale)
    {
        unlockGUIState = UnlockGUIState.moveRoutine;

        MainGUI.instance.FadebackgroundOut();
        StartCoroutine(CloseAnimationUnlockObjects(unlockSprites, activeUnlockObjects, scale));

        if (background != null)
        {
            background.enabled = false;
        }
    }

    /// <summary>
    /// This overload passes a scale of 0, so every sprite shrinks with ScaleObjectDown.
    /// </summary>
    protected void CloseAnimationUnlockObjects(List<Unlock_Sprite> unlockSprites, List<UnlockObject> unlockObjects)
    {
        StartCoroutine(CloseAnimationUnlockObjects(unlockSprites, unlockObjects, 0f));
    }
    protected IEnumerator CloseAnimationUnlockObjects(List<Unlock_Sprite> unlockSprites, List<UnlockObject> unlockObjects, float scale)
    {
        // Loops over the active objects rather than the sprites, so each object's moveToPosition
        // drives the sprite at the same index; objects beyond the sprite count only log a warning.
        for (int i = 0; i < unlockObjects.Count; i++)
        {
            // Curve offset of 1.5 to 2.5 to one side or the other, chosen by a coin flip: the
            // integer Random.Range(0, 2) returns 0 or 1.
            float distance = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(1.5f, 2.5f) : UnityEngine.Random.Range(-1.5f, -2.5f);
            if (i < unlockSprites.Count)
            {
                if (unlockSprites[i] != null)
                {
                    unlockSprites[i].MoveTransformCurvedToPosition(unlockObjects[i].moveToPosition, distance);
                    if (scale != 0f)
                    {
                        unlockSprites[i].ScaleObjectTo(new Vector2(scale, scale));
                    }
                    else
                    {
                        unlockSprites[i].ScaleObjectDown();
                    }
                }
            }
            else
            {
                Debug.LogWarning("Argument is out of range");
            }
            
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }
        yield return null;
    }
    /// <summary>
    /// Same staggered flight but without any scaling; it indexes unlockSprites by the object count,
    /// so it needs at least as many sprites as objects.
    /// </summary>
    protected IEnumerator CloseAnimationUnlockObjectsWithoutScale(List<Unlock_Sprite> unlockSprites, List<UnlockObject> unlockObjects)
    {
        for (int i = 0; i < unlockObjects.Count; i++)
        {
            float distance = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(1.5f, 2.5f) : UnityEngine.Random.Range(-1.5f, -2.5f);
            if (unlockSprites[i] != null)
            {
                unlockSprites[i].MoveTransformCurvedToPosition(unlockObjects[i].moveToPosition, distance);
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }
        yield return null;
    }

    /// <summary>
    /// Polls every frame until showScreenTime has passed, then dismisses the screen. Each Activate
    /// method calls StopAllCoroutines before starting this timer, so a timer left from an earlier
    /// screen cannot dismiss the new one.
    /// </summary>
    protected IEnumerator ShowScreenTimer()
    {
        float endTime = Time.time + showScreenTime;
        while (endTime > Time.time)
        {
            yield return null;
        }
        ContinueGameFlow();
        yield return null;
    }

    protected void SetScaleUnlockObjects(float scale, List<Unlock_Sprite> unlockSprites)
    {
        for (int i = 0; i < unlockSprites.Count; i++)
        {
            unlockSprites[i].SetScale(scale);
        }
    }
    
    /// <summary>
    /// Runs both before a screen opens and after its flight ends, so the sprites start each reveal
    /// from their reset state.
    /// </summary>
    public void ResetUnlocks(List<Unlock_Sprite> unlockSprites)
    {
        for (int i = 0; i < unlockSprites.Count; i++)
        {
            unlockSprites[i].ResetObject();
        }
    }
    
    public void SetUnlockSpritesState(bool state, SpriteRenderer background)
    {
        SetUnlockSpritesState(state, background, null);
    }

    public void SetUnlockSpritesState(bool state, List<Unlock_Sprite> unlockSprites)
    {
        SetUnlockSpritesState(state, null, unlockSprites);
    }

    /// <summary>
    /// Citizen sprites are matched by exact type and toggled part by part (head, body, both arms,
    /// both legs); other sprites use SetObjectState. A null background or list is skipped, which
    /// the two overloads above rely on.
    /// </summary>
    public void SetUnlockSpritesState(bool state, SpriteRenderer background, List<Unlock_Sprite> unlockSprites)
    {
        if (background != null)
        {
            background.enabled = state;
        }
        if (unlockSprites != null)
        {

            for (int i = 0; i < unlockSprites.Count; i++)
            {
                if (unlockSprites[i].GetType() == typeof(Unlock_Sprite_Citizen))
                {
                    Unlock_Sprite_Citizen u = (Unlock_Sprite_Citizen)unlockSprites[i];

                    u.head.enabled = state;
                    u.body.enabled = state;
                    u.armLeft.enabled = state;
                    u.armRight.enabled = state;
                    u.legLeft.enabled = state;
                    u.legRight.enabled = state;
                } else
                {
                    unlockSprites[i].SetObjectState(state);
                }
            }
        }
    }

    /// <summary>
    /// Copies sprites by index: null slots keep their old sprite, and objects beyond the slot count
    /// only log a warning. The ref list itself is never reassigned.
    /// </summary>
    public void SetUnlockSprites(List<UnlockObject> sprites, ref List<Unlock_Sprite> unlockObjects)
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (i < unlockObjects.Count)
            {
                if (unlockObjects[i] != null)
                {
                    unlockObjects[i].SetSprite(sprites[i].sprite);
                }
            }
            else
            {
                Debug.LogWarning("Argument is out of range");
            }
        }
    }

    /// <summary>
    /// Queues each object's audioClipName in list order; objects built with the three-argument
    /// constructor add an empty name.
    /// </summary>
    protected void PlayUnlockObjectsAudio(List<UnlockObject> unlockObjs)
    {
        List<string> audioList = new List<string>();
        for (int i = 0; i < unlockObjs.Count; i++)
        {
            audioList.Add(unlockObjs[i].audioClipName);
        }
        AudioController.instance.PlaySoundEffectsInQueue(audioList);
    }

    #endregion General Functions

    #region Building
    /// <summary>
    /// Returns false and changes nothing if any screen is up or moving. Unlike the list screens it
    /// pauses the game and does not go through the queue.
    /// </summary>
    public bool ActivateUnlockedBuilding(Sprite buildingSprite)
    {
        if (unlockGUIState == UnlockGUIState.inActive)
        {
            OnActivated();
            GameController.instance.PauseGame(true);
            // set the state to building states
            unlockGUIState = UnlockGUIState.buildingsActive;

            MainGUI.instance.FadeBackgroundIn();

            buildingUnlockObject.ResetObject();
            buildingUnlockObject.SetSprite(buildingSprite);
            buildingUnlockObject.UpdatePositionBasedOnSprite();
            buildingUnlockObject.RotateObject(1080f);
            buildingUnlockObject.ScaleObjectUp();
            SetBuildingState(true);

            StopAllCoroutines();
            StartCoroutine(ShowScreenTimer());
            return true;
        }
        return false;
    }

    /// <summary>
    /// moveRoutine makes further clicks no-ops until FinishedMovingBuildingUnlock sets the state
    /// back to inActive.
    /// </summary>
    public void MoveBuildingToPosition(Vector2 position)
    {
        unlockGUIState = UnlockGUIState.moveRoutine;

        MainGUI.instance.FadebackgroundOut();
        buildingUnlockObject.ScaleObjectDown();
        buildingUnlockObject.MoveTransformCurvedToPosition(position);
        buildingBackgroundSprite.enabled = false;
    }

    /// <summary>
    /// Raised by the building sprite's end-of-move event; unlike the other finish handlers it does
    /// not call CheckRemainingUnlockObjects.
    /// </summary>
    protected void FinishedMovingBuildingUnlock()
    {
        unlockGUIState = UnlockGUIState.inActive;

        // tell builder to open up
        MainGUI.instance.builder.OpenBuilder();

        // disable objects
        buildingUnlockObject.ResetObject();
        buildingUnlockObject.SetObjectState(false);
    }

    public void SetBuildingState(bool state)
    {
        buildingBackgroundSprite.enabled = state;
        buildingUnlockObject.SetObjectState(state);
    }

    public void SetBuildingSprite(Sprite buildingSprite)
    {
        buildingUnlockObject.SetSprite(buildingSprite);
    }

    #endregion

    #region Citizens

    /// <summary>
    /// Citizen types to spawn when the citizens screen finishes; they come from SetUnlockCitizen,
    /// not from the UnlockObjects on screen.
    /// </summary>
    protected List<CitizenDatabase.CitizenType> unlockCitizens { get; set; }

    /// <summary>
    /// Opening sequence of the list screens: stop older coroutines, reset the sprites and scale
    /// them to 0 so OpenAnimationUnlockObjects grows them from nothing, assign the body-part
    /// sprites, show them with the background, then start the auto-dismiss timer. Unlike items and
    /// letters, no unlock audio plays.
    /// </summary>
    public bool ActivateUnlockedCitizenObjects(List<UnlockObject> unlockObjects)
    {
        if (unlockGUIState == UnlockGUIState.inActive)
        {
            OnActivated();
            
            unlockGUIState = UnlockGUIState.citizenActive;

            MainGUI.instance.FadeBackgroundIn();

            StopAllCoroutines();
            ResetUnlocks(citizenUnlockSprites);
            SetScaleUnlockObjects(0f, citizenUnlockSprites);
            SetUnlockSpritesCitizens(unlockObjects, ref citizenUnlockSprites);

            StartCoroutine(OpenAnimationUnlockObjects(citizenUnlockSprites));
            SetUnlockSpritesState(true, citizenBackgroundSprite, citizenUnlockSprites);

            StartCoroutine(ShowScreenTimer());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every object must be an UnlockObjectCitizen and every non-null slot an
    /// Unlock_Sprite_Citizen, or the casts throw InvalidCastException. The reveal uses the happy
    /// head, while the object's own sprite field holds the normal head.
    /// </summary>
    public void SetUnlockSpritesCitizens(List<UnlockObject> sprites, ref List<Unlock_Sprite> unlockObjects)
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (i < unlockObjects.Count)
            {
                if (unlockObjects[i] != null)
                {
                    // is citizen
                    CitizenData data = ((UnlockObjectCitizen)sprites[i]).citizenData;
                    Unlock_Sprite_Citizen u = (Unlock_Sprite_Citizen)unlockObjects[i];
                    u.body.sprite = data.body;
                    u.head.sprite = data.headHappy;
                    u.armLeft.sprite = data.armLeft;
                    u.armRight.sprite = data.armRight;
                    u.legLeft.sprite = data.legLeft;
                    u.legRight.sprite = data.legRight;
                }
            }
            else
            {
                Debug.LogWarning("Argument is out of range");
            }
        }
    }
    
    /// <summary>
    /// The sprites shrink to the on-grid citizen size, the prefab's x-scale times the tile width:
    /// 0.5 × 2 gives 1, so ScaleObjectTo receives (1, 1). A product of 0 falls back to
    /// ScaleObjectDown.
    /// </summary>
    public void MoveCitizensToPosition()
    {
        MoveUnlockObjectsToPosition(citizenUnlockSprites, citizenBackgroundSprite,
                                    GameController.instance.citizenController.creaturePrefab.transform.localScale.x *
                                    TheGrid.instance.gridTileWidth);
    }

    /// <summary>
    /// Spawns one citizen per stored type below its building: a building at (4, 3, 0) with
    /// citizenSpawnOffset 1.5 spawns it at (4, 1.5, 0). With no building found it logs a warning
    /// and uses the world point at the screen centre.
    /// </summary>
    protected void FinishedMovingCitizensUnlock()
    {
        unlockGUIState = UnlockGUIState.inActive;
        if (unlockCitizens != null)
        {
            for (int i = 0; i < unlockCitizens.Count; i++)
            {
                Vector3 spawnPosition = new Vector3(0, 0);
                Building building = GameController.instance.buildingController.GetBuildingFromCitizenType(unlockCitizens[i]);

                if (building == null)
                {
                    Debug.LogWarning("Couldn't find building for citizen " + unlockCitizens[i]);
                    spawnPosition = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1f);

                } else
                {
                    spawnPosition = building.transform.position - new Vector3(0, building.structureData.citizenSpawnOffset);

                }
                GameController.instance.citizenController.AddNewCitizen(spawnPosition, unlockCitizens[i]);
            }
        }

        // Disable objects
        ResetUnlocks(citizenUnlockSprites);
        SetUnlockSpritesState(false, citizenBackgroundSprite, citizenUnlockSprites);
        // Shows the next queued group, if any, now that the state is inActive again.
        CheckRemainingUnlockObjects();
    }

    public void SetUnlockCitizen(List<CitizenDatabase.CitizenType> newCitizen)
    {
        // A copy is stored, so later changes to the caller's list don't change which citizens
        // spawn.
        unlockCitizens = new List<CitizenDatabase.CitizenType>(newCitizen);
    }

    #endregion
    
    #region Items
    /// <summary>
    /// Same opening sequence as the citizens screen, but it assigns each object's plain sprite and
    /// queues the unlock audio.
    /// </summary>
    public bool ActivateUnlockedItemObjects(List<UnlockObject> unlockObjects)
    {
        if (unlockGUIState == UnlockGUIState.inActive)
        {
            OnActivated();
            
            //set the state to item state
            unlockGUIState = UnlockGUIState.itemsActive;

            MainGUI.instance.FadeBackgroundIn();

            StopAllCoroutines();
            ResetUnlocks(itemUnlockSprites);
            SetScaleUnlockObjects(0f, itemUnlockSprites);
            SetUnlockSprites(unlockObjects, ref itemUnlockSprites);

            StartCoroutine(OpenAnimationUnlockObjects(itemUnlockSprites));
            SetUnlockSpritesState(true, itemBackgroundSprite, itemUnlockSprites);

            PlayUnlockObjectsAudio(unlockObjects);
            StartCoroutine(ShowScreenTimer());
            return true;
        }
        return false;
    }

    public void MoveItemsToPosition()
    {
        MoveUnlockObjectsToPosition(itemUnlockSprites, itemBackgroundSprite, 0f);
    }

    protected void FinishedMovingItemsUnlock()
    {
        unlockGUIState = UnlockGUIState.inActive;

        ResetUnlocks(itemUnlockSprites);
        SetUnlockSpritesState(false, itemBackgroundSprite, itemUnlockSprites);

        CheckRemainingUnlockObjects();
    }

    #endregion

    #region Letters
    /// <summary>
    /// Same opening sequence as the items screen, audio included.
    /// </summary>
    public bool ActivateUnlockedLetterObjects(List<UnlockObject> unlockObjects)
    {
        if (unlockGUIState == UnlockGUIState.inActive)
        {
            OnActivated();
            
            unlockGUIState = UnlockGUIState.lettersActive;

            MainGUI.instance.FadeBackgroundIn();

            StopAllCoroutines();
            ResetUnlocks(lettersUnlockSprites);
            SetScaleUnlockObjects(0f, lettersUnlockSprites);
            SetUnlockSprites(unlockObjects, ref lettersUnlockSprites);

            StartCoroutine(OpenAnimationUnlockObjects(lettersUnlockSprites));
            SetUnlockSpritesState(true, lettersBackgroundSprite, lettersUnlockSprites);

            PlayUnlockObjectsAudio(unlockObjects);
            StartCoroutine(ShowScreenTimer());
            return true;
        }
        return false;
    }

    public void MoveLettersToPosition()
    {
        // Opens the recycle bin of the current area's oven before the letters fly;
        // FinishedMovingLettersUnlock closes the bin of whichever area is current at that time.
        GameController.instance.ovenController.OvenFromArea(GameController.instance.progressionSystem.areaLevel).OpenRecycleBin();
		MoveUnlockObjectsToPosition(lettersUnlockSprites, lettersBackgroundSprite, 0f);
    }

    protected void FinishedMovingLettersUnlock()
    {
        Debug.Log("finished moving letters");
        GameController.instance.ovenController.OvenFromArea(GameController.instance.progressionSystem.areaLevel).CloseRecycleBin();
        unlockGUIState = UnlockGUIState.inActive;

        ResetUnlocks(lettersUnlockSprites);
        SetUnlockSpritesState(false, lettersBackgroundSprite, lettersUnlockSprites);

        CheckRemainingUnlockObjects();
    }
    #endregion
    #region Road
    /// <summary>
    /// Mirrors ActivateUnlockedBuilding for the road sprite, pausing the game and skipping the
    /// queue; its finish handler, unlike the building's, goes back to the queue.
    /// </summary>
    public bool ActivateUnlockedRoad(Sprite roadSprite)
    {
        Debug.Log(roadSprite);
        if (unlockGUIState == UnlockGUIState.inActive)
        {
            OnActivated();
            GameController.instance.PauseGame(true);
            // set the state to road state
            unlockGUIState = UnlockGUIState.roadActive;

            MainGUI.instance.FadeBackgroundIn();

            roadUnlockObject.ResetObject();
            roadUnlockObject.SetSprite(roadSprite);
            roadUnlockObject.UpdatePositionBasedOnSprite();
            roadUnlockObject.RotateObject(1080f);
            roadUnlockObject.ScaleObjectUp();
            SetRoadState(true);

            StopAllCoroutines();
            StartCoroutine(ShowScreenTimer());
            return true;
        }
        return false;
    }

    public void MoveRoadToPosition(Vector2 position)
    {
        unlockGUIState = UnlockGUIState.moveRoutine;

        MainGUI.instance.FadebackgroundOut();
        roadUnlockObject.ScaleObjectDown();
        roadUnlockObject.MoveTransformCurvedToPosition(position);
        roadBackgroundSprite.enabled = false;
    }

    /// <summary>
    /// Sets inActive before CheckRemainingUnlockObjects, which does nothing in any other state.
    /// </summary>
    protected void FinishedMovingRoadUnlock()
    {
        unlockGUIState = UnlockGUIState.inActive;
        
        // disable objects
        roadUnlockObject.ResetObject();
        roadUnlockObject.SetObjectState(false);
        SetUnlockSpritesState(false, roadBackgroundSprite);
        CheckRemainingUnlockObjects();
    }

    public void SetRoadState(bool state)
    {
        roadBackgroundSprite.enabled = state;
        roadUnlockObject.SetObjectState(state);
    }

    public void SetRoadSprite(Sprite roadSprite)
    {
        roadUnlockObject.SetSprite(roadSprite);
    }

    #endregion

}
/// <summary>
/// Describes one unlock: the sprite shown, the world position its screen sprite flies to, the
/// guiType that groups it into a screen and an optional audio clip name. The copy constructor
/// copies field by field, so both objects share the same Sprite reference.
/// </summary>
[Serializable]
public class UnlockObject
{

    public Sprite sprite;
    public Vector3 moveToPosition;
    public UnlockGUI.UnlockGUIState guiType;
    public string audioClipName;

    public UnlockObject()
    {
    }

    public UnlockObject(Sprite sprite, Vector3 moveToPosition, UnlockGUI.UnlockGUIState guiType)
    {
        this.sprite = sprite;
        this.moveToPosition = moveToPosition;
        this.guiType = guiType;
        audioClipName = string.Empty;
    }

    public UnlockObject(Sprite sprite, Vector3 moveToPosition, UnlockGUI.UnlockGUIState guiType, string audioClipName)
    {
        this.sprite = sprite;
        this.moveToPosition = moveToPosition;
        this.guiType = guiType;
        this.audioClipName = audioClipName;
    }

    public UnlockObject(UnlockObject unlockObject)
    {
        sprite = unlockObject.sprite;
        moveToPosition = unlockObject.moveToPosition;
        guiType = unlockObject.guiType;
        audioClipName = unlockObject.audioClipName;
    }
}

/// <summary>
/// Citizen unlock whose base sprite is the normal head, while the citizens screen draws every body
/// part from citizenData.
/// </summary>
[Serializable]
public class UnlockObjectCitizen : UnlockObject
{
    public CitizenData citizenData;

    public UnlockObjectCitizen()
    {

    }

    /// <summary>
    /// _citizenData must not be null, because the base constructor call reads headNormal before
    /// this body runs.
    /// </summary>
    public UnlockObjectCitizen(CitizenData _citizenData, Vector3 moveToPosition, UnlockGUI.UnlockGUIState guiType)
    : base(_citizenData.headNormal, moveToPosition, guiType)
    {
        citizenData = _citizenData;
    }

    public UnlockObjectCitizen(CitizenData _citizenData, Vector3 moveToPosition, UnlockGUI.UnlockGUIState guiType,
                               string audioClipName) : base(_citizenData.headNormal, moveToPosition, guiType, audioClipName)
    {
        citizenData = _citizenData;
    }
}
