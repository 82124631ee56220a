/*
 * Spawns, tracks and removes monsters, and stages the first appearance of each monster type. Setup
 * hooks xp changes and starts one spawner loop per type. On each level check, a type that reaches
 * its introduction level gets a camera cutscene, while one already past it is just marked
 * introduced. The spawner and house clicks only add a monster of an introduced type when none of
 * that type is present. Spawned monsters get their type component, join monstersObjectsInScene and
 * are written to the save state; removal drops the save entry and destroys through a coroutine,
 * with the list entry cleared in CleanupObjectBeforeDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterController : CreatureController
{
    #region Monster array
    public GameObject tickleMonsterShadowPrefab;
    protected List<Monster> _monstersObjectsInScene = new List<Monster>();
    public List<Monster> monstersObjectsInScene { 
        get
        {
            return _monstersObjectsInScene;
        } 
        protected set
        {
            _monstersObjectsInScene = value;
        } 
    }
    #endregion
    
	#region First time happenings
    public int levelToIntroduceSlime;
    public int levelToIntroduceTheif;
    public int levelToIntroduceTickle;
    public int levelToIntroduceFart;

    public SlimeHouse slimeHouse;
    public Vector2 slimeMonsterAttackPoint;
    public Vector2 slimeMonsterStartPoint;
    public ThiefHouse thiefHouse;
    public TickleHouse tickleHouse;
    public FartHouse fartHouse;

    /// <summary>
    /// Types already introduced, read by the spawners and house clicks. Entries are only ever
    /// added, so each type's cutscene is reached at most once through the introduction paths.
    /// </summary>
    private List<MonsterDatabase.MonsterType> monstersThatHaveBeenIntroduced = new List<MonsterDatabase.MonsterType>();
	#endregion

    /// <summary>
    /// Call once: each call adds another xp subscription and four more spawner loops.
    /// </summary>
    public void Setup()
    {
        GameController.instance.progressionSystem.xpChangedEvent += OnXpChange;
        StartCoroutine(MonsterSpawner(MonsterDatabase.MonsterType.fart));
        StartCoroutine(MonsterSpawner(MonsterDatabase.MonsterType.slime));
        StartCoroutine(MonsterSpawner(MonsterDatabase.MonsterType.thief));
        StartCoroutine(MonsterSpawner(MonsterDatabase.MonsterType.tickle));
    }

    private IEnumerator MonsterSpawner(MonsterDatabase.MonsterType monster)
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1, 2) * 60);
            // After each wait, a spawn happens only when the game is unpaused, the type is
            // introduced, a 50% roll passes (a float from 0 to 2 landing below 1), the type's
            // house is on screen and no monster of that type exists.
            if (!GameController.instance.pauseGame && monstersThatHaveBeenIntroduced.Contains(monster) && Random.Range(0f, 2f) < 1 && HelperFunctions.IsWorldPointOnScreen(MonsterHomePosition(monster)) && !MonsterExistsInScene(monster))
                AddMonsterAtHome(monster);
        }
    }

    #region reset
    public override void ResetController()
    {
        // Walks from the end so indices stay valid if entries leave the list while the loop runs.
        for (int i = monstersObjectsInScene.Count - 1; i >= 0; i--)
        {
            RemoveMonster(monstersObjectsInScene[i]);
        }
    }
    #endregion

    #region monster introduction
    private bool MonsterExistsInScene(MonsterDatabase.MonsterType monster)
    {
        return monstersObjectsInScene.Find(m => m.monsterType == monster) != null;
    }

    private void OnXpChange(float xp)
    {
        // Ignores the xp value and re-reads the level, so every xp change rechecks introductions.
        CheckForMonsterIntroduction(GameController.instance.progressionSystem.GetLevel());
    }
    #endregion

    #region Add type of monster
    public Monster AddMonster(Vector2 worldCord, MonsterDatabase.MonsterType monsterType)
    {
        // The none type has no data to look up, so it yields null.
        if (monsterType == MonsterDatabase.MonsterType.none)
            return null;

        return AddMonster(worldCord, GameController.instance.monsterDatabase.GetMonsterDataFromType(monsterType));
    }
    public Monster AddMonster(Vector2 worldCord, MonsterData monsterData)
    {
        GameObject monster = Instantiate(creaturePrefab, worldCord, Quaternion.identity) as GameObject;
        ManageInstantiatedObject(monster);

        // Adds the type-specific component to the new object before the Monster component is
        // fetched and set up.
        SetupMonsterType(monsterData.monsterType, ref monster);

        //saving controller state
        Monster m = monster.GetComponent<Monster>();
        m.SetupMonster(monsterData);
        monstersObjectsInScene.Add(m);

        // The save record is built after SetupMonster and reads the monster's scenePosition,
        // identifier and type.
        GameController.instance.stateController.AddObjectToSaveState(new MonsterBackendObject(m), StateController.StateControllerType.monster);
        return m;
    }
    public Monster AddMonsterAtHome(MonsterDatabase.MonsterType monsterType)
    {
        if (monsterType == MonsterDatabase.MonsterType.none)
            return null;

        return AddMonsterAtHome(GameController.instance.monsterDatabase.GetMonsterDataFromType(monsterType));
    }
    public Monster AddMonsterAtHome(MonsterData monsterData)
    {
        Monster monster = AddMonster(MonsterHomePosition(monsterData.monsterType), monsterData);
        // Placed at the house position, then told to ExitHome.
        monster.ExitHome();
        return monster;
    }
    private Vector2 MonsterHomePosition(MonsterDatabase.MonsterType type)
    {
        switch (type)
        {
            case MonsterDatabase.MonsterType.thief:
                return thiefHouse.transform.position;
            case MonsterDatabase.MonsterType.slime:
                return slimeHouse.transform.position;
            case MonsterDatabase.MonsterType.fart:
                return fartHouse.transform.position;
            case MonsterDatabase.MonsterType.tickle:
                return tickleHouse.transform.position;
            default:
                // Unknown types fall back to the world origin after a warning.
                Debug.LogWarning("No house for "+type);
                return Vector2.zero;
        }
    }
    #endregion

    protected void SetupMonsterType(MonsterDatabase.MonsterType monsterType, ref GameObject monster)
    {
        switch (monsterType)
        {
            case MonsterDatabase.MonsterType.fart:
                monster.AddComponent<FartMonster>();
                break;
            case MonsterDatabase.MonsterType.slime:
                monster.AddComponent<SlimeMonster>();
                break;
            case MonsterDatabase.MonsterType.thief:
                monster.AddComponent<ThiefMonster>();
                break;
            case MonsterDatabase.MonsterType.tickle:
                TickleMonster ttm = monster.AddComponent<TickleMonster>();
				// Only the tickle monster gets a shadow.
				ttm.AddShadow();
                break;
            default:
                Debug.LogWarning("monster type has not been added");
                break;
        }
    }

    public void RemoveMonster(Monster monster)
    {
        // Refuses monsters not added through this controller, with a warning; the list entry is
        // cleared later in CleanupObjectBeforeDestroy.
        if (monstersObjectsInScene.Count >= 1 && monstersObjectsInScene.Contains(monster))
        {
            GameController.instance.stateController.RemoveObjectFromSaveState(monster.identifier, this.controllerType);
            StartCoroutine(RemoveGameObjectRoutine(monster.gameObject));
        }
        else
        {
            Debug.LogWarning(string.Format("You're trying to remove a monster, which has not been added to the controller. This should not be possible.\nGameobject with name {0} was not initiated correctly", monster.gameObject.name));
        }
    }

    protected override void CleanupObjectBeforeDestroy(GameObject go)
    {
        Monster m = go.GetComponent<Monster>();
        if (m != null)
        {
            monstersObjectsInScene.Remove(m);
        }
    }

    protected override void CleanupObjectAfterDestroy()
    {
    }

    #region Backend construction
    /// <summary>
    /// Builds save records from a list. Every element must be a Monster, since the as cast turns
    /// anything else into null before its fields are read.
    /// </summary>
    public List<MonsterBackendObject> ConstructMonsterControllerBackend<S>(List<S> input)
    {
        List<MonsterBackendObject> monsterStateList = new List<MonsterBackendObject>();

        for (int i = 0; i < input.Count; i++)
        {
            MonsterBackendObject monsterState = new MonsterBackendObject(input[i] as Monster);
            monsterStateList.Add(monsterState);
        }

        return monsterStateList;
    }
    #endregion

    #region Collision
    public bool CheckMonsterItemCollision(Transform transform, ItemDatabase.Noun itemType)
    {
        // The monster takes the item if it can!

        Monster monster = CheckCreatureItemHoverCollision<Monster>(transform, itemType, ref _monstersObjectsInScene);
        if (monster != null)
        {
            if (monster.ReceiveItem(itemType))
                return true;
        }

        return false;
    }

    public Monster CheckMonsterItemHoverCollision(Transform transform, ItemDatabase.Noun itemType)
    {
        return CheckCreatureItemHoverCollision<Monster>(transform, itemType, ref _monstersObjectsInScene);
    }
    #endregion

    #region monster house
    public void ClickedOnMonsterHouse(MonsterDatabase.MonsterType monster)
    {
        // With no monster of this type present, one is spawned at home if the type is introduced;
        // otherwise its introduction plays, which also marks it introduced. With one present, the
        // camera pans to it instead.
        if (!MonsterExistsInScene(monster))
        {
            if (monstersThatHaveBeenIntroduced.Contains(monster))
            {
                AddMonsterAtHome(monster);
            }
            else
            {
                IntroduceMonster(monster);
            }
        }
        else
        {
            Monster m = monstersObjectsInScene.Find(a => a.monsterType == monster);
            // The monster's position goes through ConstrainPoint before the camera pans there.
            MainCameraControls.instance.LerpCameraToPositionAccesser(MainCameraControls.instance.ConstrainPoint(m.transform.position), true, 0.5f);
        }
    }
    #endregion

    #region First time monster check
    /// <summary>
    /// Applies the same rule to each of the four types, each with its own level field. For example,
    /// with levelToIntroduceSlime at 3, level 3 plays the slime cutscene, level 5 only marks slime
    /// introduced, and level 2 does nothing.
    /// </summary>
    private void CheckForMonsterIntroduction(int level)
    {
        if (!monstersThatHaveBeenIntroduced.Contains(MonsterDatabase.MonsterType.slime))
        {
            if (level == levelToIntroduceSlime)
            {
                IntroduceMonster(MonsterDatabase.MonsterType.slime);
            }
            else if (level > levelToIntroduceSlime)
            {
                monstersThatHaveBeenIntroduced.Add(MonsterDatabase.MonsterType.slime);
            }
        }
        if (!monstersThatHaveBeenIntroduced.Contains(MonsterDatabase.MonsterType.thief))
        {
            if (level == levelToIntroduceTheif)
            {
                IntroduceMonster(MonsterDatabase.MonsterType.thief);
            }
            else if (level > levelToIntroduceTheif)
            {
                monstersThatHaveBeenIntroduced.Add(MonsterDatabase.MonsterType.thief);
            }
        }
        if (!monstersThatHaveBeenIntroduced.Contains(MonsterDatabase.MonsterType.tickle))
        {
            if (level == levelToIntroduceTickle)
            {
                IntroduceMonster(MonsterDatabase.MonsterType.tickle);
            }
            else if (level > levelToIntroduceTickle)
            {
                monstersThatHaveBeenIntroduced.Add(MonsterDatabase.MonsterType.tickle);
            }
        }
        if (!monstersThatHaveBeenIntroduced.Contains(MonsterDatabase.MonsterType.fart))
        {
            if (level == levelToIntroduceFart)
            {
                IntroduceMonster(MonsterDatabase.MonsterType.fart);
            }
            else if (level > levelToIntroduceFart)
            {
                monstersThatHaveBeenIntroduced.Add(MonsterDatabase.MonsterType.fart);
            }
        }
    }

    private void IntroduceMonster(MonsterDatabase.MonsterType type)
    {
        switch (type)
        {
            case MonsterDatabase.MonsterType.fart:
                StartCoroutine(IntroduceFartMonster());
                break;
            case MonsterDatabase.MonsterType.slime:
                StartCoroutine(IntroduceSlimeMonster());
                break;
            case MonsterDatabase.MonsterType.thief:
                StartCoroutine(IntroduceThiefMonster());
                break;
            case MonsterDatabase.MonsterType.tickle:
                StartCoroutine(IntroduceTickleMonster());
                break;
            default:
                Debug.LogWarning("Unknown monster " + type);
                break;
        }

        // The type is marked introduced as soon as the cutscene starts, so house clicks and
        // spawners treat it as introduced while the cutscene still plays.
        monstersThatHaveBeenIntroduced.Add(type);
    }

    /// <summary>
    /// Slime cutscene: locks the camera, zooms to 20% of the way from minZoom to maxZoom (with zoom
    /// 2 to 10 that is 3.6), pans to the attack point, hides the GUI and disallows interactables.
    /// After 2 seconds a slime walks from its start point to the attack point, idles 5 seconds and
    /// walks back, then is removed, and everything is restored a second later. No slime remains
    /// afterwards.
    /// </summary>
    IEnumerator IntroduceSlimeMonster()
    {
        MainCameraControls.instance.lockCamera = true;
        MainCameraControls.instance.LerpCameraZoomAccesser(Mathf.Lerp(MainCameraControls.instance.minZoom, MainCameraControls.instance.maxZoom, 0.2f), 2);
        MainCameraControls.instance.LerpCameraToPositionAccesser(slimeMonsterAttackPoint, true, 2f);

        MainGUI.instance.HideGUI();
        Interactable.SetAllowedNone();
        yield return new WaitForSeconds(2);

        SlimeMonster m = AddMonster(slimeMonsterStartPoint, MonsterDatabase.MonsterType.slime) as SlimeMonster;
        m.ConstructNewPath(slimeMonsterAttackPoint);
        yield return null;
        // Waits until the slime is within 1 unit of its path target.
        while (Vector2.Distance(m.scenePosition, m.targetPos) > 1f)
        {
            yield return null;
        }
        m.DoIdle();

        yield return new WaitForSeconds(5);
        m.ConstructNewPath(slimeMonsterStartPoint);
        // Keeps waiting while the slime still exists and a point 1 unit to its left is on screen,
        // so it walks fully out of view; the check on m also ends the wait if the slime was
        // destroyed meanwhile.
        while (m && HelperFunctions.IsWorldPointOnScreen(m.scenePosition - new Vector2(1f, 0)))
        {
            yield return null;
        }

        if (m)
            RemoveMonster(m);

        yield return new WaitForSeconds(1);

        Interactable.SetAllowedAll();
        // Restores the zoom to maxZoom rather than to whatever zoom was in use before.
        MainCameraControls.instance.LerpCameraZoomAccesser(MainCameraControls.instance.maxZoom);
        MainCameraControls.instance.lockCamera = false;
        MainGUI.instance.ShowGUI();
    }

    /// <summary>
    /// Thief cutscene: the same lockdown as the slime one, but zoomed to 30% of the way from
    /// minZoom to maxZoom and aimed just up and left of the thief house. After 2 seconds a thief is
    /// spawned at its house and stays, and control returns 5 seconds later.
    /// </summary>
    IEnumerator IntroduceThiefMonster()
    {
        MainCameraControls.instance.lockCamera = true;
        MainCameraControls.instance.LerpCameraZoomAccesser(Mathf.Lerp(MainCameraControls.instance.minZoom, MainCameraControls.instance.maxZoom, 0.3f), 2);
        MainCameraControls.instance.LerpCameraToPositionAccesser(thiefHouse.transform.position + new Vector3(-1.5f, 1, 0), true, 2f);

        MainGUI.instance.HideGUI();
        Interactable.SetAllowedNone();
        yield return new WaitForSeconds(2);

        AddMonsterAtHome(MonsterDatabase.MonsterType.thief);

        yield return new WaitForSeconds(5);

        Interactable.SetAllowedAll();
        MainCameraControls.instance.LerpCameraZoomAccesser(MainCameraControls.instance.maxZoom);
        MainCameraControls.instance.lockCamera = false;
        MainGUI.instance.ShowGUI();
    }

    /// <summary>
    /// Like the thief cutscene, but aimed just down and right of the tickle house; the tickle
    /// monster stays after the cutscene ends.
    /// </summary>
    IEnumerator IntroduceTickleMonster()
    {
        MainCameraControls.instance.lockCamera = true;
        MainCameraControls.instance.LerpCameraZoomAccesser(Mathf.Lerp(MainCameraControls.instance.minZoom, MainCameraControls.instance.maxZoom, 0.3f), 2);
        MainCameraControls.instance.LerpCameraToPositionAccesser(tickleHouse.transform.position + new Vector3(0.5f, -0.5f, 0), true, 2f);

        MainGUI.instance.HideGUI();
        Interactable.SetAllowedNone();
        yield return new WaitForSeconds(2);

        AddMonsterAtHome(MonsterDatabase.MonsterType.tickle);

        yield return new WaitForSeconds(5);

        Interactable.SetAllowedAll();
        MainCameraControls.instance.LerpCameraZoomAccesser(MainCameraControls.instance.maxZoom);
        MainCameraControls.instance.lockCamera = false;
        MainGUI.instance.ShowGUI();
    }

    /// <summary>
    /// Like the tickle cutscene, with the same offset applied to the fart house.
    /// </summary>
    IEnumerator IntroduceFartMonster()
    {
        MainCameraControls.instance.lockCamera = true;
        MainCameraControls.instance.LerpCameraZoomAccesser(Mathf.Lerp(MainCameraControls.instance.minZoom, MainCameraControls.instance.maxZoom, 0.3f), 2);
        MainCameraControls.instance.LerpCameraToPositionAccesser(fartHouse.transform.position + new Vector3(0.5f, -0.5f, 0), true, 2f);

        MainGUI.instance.HideGUI();
        Interactable.SetAllowedNone();
        yield return new WaitForSeconds(2);

        AddMonsterAtHome(MonsterDatabase.MonsterType.fart);

        yield return new WaitForSeconds(5);

        Interactable.SetAllowedAll();
        MainCameraControls.instance.LerpCameraZoomAccesser(MainCameraControls.instance.maxZoom);
        MainCameraControls.instance.lockCamera = false;
        MainGUI.instance.ShowGUI();
    }
    #endregion
}
