/*
 * Spawns sky items over buildings and merges matching ones into higher tiers. Every add goes
 * through AddSkyItem, which tracks the item in skyItemsInScene and then runs CheckSkyItems. When
 * numberOfSkyItemsForCombine items share a noun and tier, they are pulled from the list and the
 * save state, a coroutine removes their objects, and its callback adds one item a tier higher.
 * That add runs the check again, so merges can cascade. Plain removal drops the save entry and
 * destroys through a coroutine, with the list entry cleared in CleanupObjectBeforeDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemController : ObjectController
{
    #region Item Lists
    public GameObject itemPrefab;
    public GameObject skyItemPrefab;
    /// <summary>
    /// How many items of one noun and tier merge into one; a set is only taken once the count
    /// reaches this.
    /// </summary>
    public int numberOfSkyItemsForCombine;

    protected List<SkyItem> _skyItemsInScene = new List<SkyItem>();
    public List<SkyItem> skyItemsInScene
    {
        get
        {
            return _skyItemsInScene;
        }
        set
        {
            _skyItemsInScene = value;
        }
    }
    #endregion

    #region Add item methods
    public SkyItem AddNewSkyItem(SkyItem skyItem)
    {
        // Keeps the item data and target but not the citizen or tier, so the copy starts at tier1.
        return AddNewSkyItem(skyItem.item, skyItem.goToTransform, null);
    }
    public SkyItem AddNewSkyItem(SkyItemContainer skyItemContainer)
    {
        return AddNewSkyItem(skyItemContainer.itemData, skyItemContainer.goToTransform, skyItemContainer.citizen);
    }
    /// <summary>
    /// Every new item starts at tier1; higher tiers only come from merging.
    /// </summary>
    public SkyItem AddNewSkyItem(ItemData item, Transform parentBuilding, Citizen citizen = null)
    {
        return AddSkyItem(item, parentBuilding, citizen, SkyItem.SkyItemTier.tier1);
    }
    #endregion

    public SkyItem AddSkyItem(ItemData item, Transform parentBuilding, Citizen citizen, SkyItem.SkyItemTier itemTier)
    {
        GameObject skyItem = Instantiate(skyItemPrefab, new Vector3(parentBuilding.position.x, parentBuilding.position.y, -1), Quaternion.identity) as GameObject;
        ManageInstantiatedObject(skyItem);
        SkyItem si = skyItem.GetComponent<SkyItem>();
        si.SetupAccesser(item, citizen, parentBuilding, itemTier);
        skyItemsInScene.Add(si);
        // Checking right after each add is what lets merges chain, since a merged item also
        // arrives through here.
        CheckSkyItems();
        return si;
    }

    public void CleanupItemsAttachedToTransform(Transform transform)
    {
        // Matching items only stop following the transform because their float target is cleared;
        // they stay in the scene and in the list.
        for (int i = 0; i < skyItemsInScene.Count; i++)
        {
            if (skyItemsInScene[i].IsAttachedToTransform(transform))
                skyItemsInScene[i].floatTowards.SetTarget(null);
        }
    }

    #region Reset
    public override void ResetController()
    {
        // Iterates a copy so the loop is unaffected when items leave skyItemsInScene during
        // removal.
        foreach (SkyItem skyItem in new List<SkyItem>(skyItemsInScene))
        {
            RemoveSkyItem(skyItem);
        }
    }
    #endregion

    #region Remove methods
    public bool RemoveSkyItem(SkyItem skyItem) // Use this method wherever possible
    {
        // Refuses items not added through this controller, with a warning and false; otherwise the
        // list entry is cleared later in CleanupObjectBeforeDestroy.
        if (skyItemsInScene != null && skyItemsInScene.Count >= 1 && skyItemsInScene.Contains(skyItem))
        {
            GameController.instance.stateController.RemoveObjectFromSaveState(skyItem.identifier, this.controllerType);
            StartCoroutine(RemoveGameObjectRoutine(skyItem.gameObject));
            return true;
        }
        else
        {
            Debug.LogWarning(string.Format("Something went wrong trying to remove an item. It was not added to the scene using the itemcontroller.\nGameObject name is: {0}", skyItem.gameObject.name));
            return false;
        }
    }

    /// <summary>
    /// Returns true whenever the tracked list is non-empty, even if none of the given items
    /// matched; untracked items are skipped. With destroy false the objects stay in the scene for
    /// the caller, which is what CheckSkyItems relies on.
    /// </summary>
    public bool RemoveSkyItem(List<SkyItem> skyItem, bool destroy)
    {
        if (skyItemsInScene != null && skyItemsInScene.Count >= 1)
        {
            for (int i = 0; i < skyItem.Count; i++)
            {
                if (skyItemsInScene.Contains(skyItem[i]) == true)
                {
                    GameController.instance.stateController.RemoveObjectFromSaveState(skyItem[i].identifier, this.controllerType);
                    skyItemsInScene.Remove(skyItem[i]);
                    if (destroy)
                        Destroy(skyItem[i].gameObject);
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    protected override void CleanupObjectBeforeDestroy(GameObject go)
    {
        SkyItem si = go.GetComponent<SkyItem>();
        if (si != null)
        {
            skyItemsInScene.Remove(si);
        }
    }

    protected override void CleanupObjectAfterDestroy()
    {
    }

    #region Merging and checking
    public void CheckSkyItems()
    {
        List<SkyItem> allSkyItems = new List<SkyItem>(skyItemsInScene);
        List<SkyItem> itemsFound = new List<SkyItem>();
        List<ItemDatabase.Noun> availableItemTypes = new List<ItemDatabase.Noun>(GetItemTypesInList(allSkyItems));

        // Each noun and tier pair is checked once per pass, so only the first full set merges.
        // With numberOfSkyItemsForCombine at 3 and six tier1 items of one noun, three merge now
        // and the other three merge on the check run by the merged item's add.
        for (int i = 0; i < availableItemTypes.Count; i++)
        {
            foreach (SkyItem.SkyItemTier tier in System.Enum.GetValues(typeof(SkyItem.SkyItemTier)))
            {
                itemsFound = allSkyItems.FindAll(s => (s.item.itemType).Equals(availableItemTypes[i]) && s.skyItemTier == tier);
                if (itemsFound.Count >= numberOfSkyItemsForCombine)
                {
                    List<SkyItem> itemsToCombine = new List<SkyItem>(itemsFound.GetRange(0, numberOfSkyItemsForCombine));
                    RemoveSkyItem(itemsToCombine, false);
                    // The items are already out of the list and the save state here; their objects
                    // are removed by the coroutine that CombineSkyItems starts.
                    CombineSkyItems(ref itemsToCombine);
                }
                itemsFound.Clear();
            }
        }
    }
    protected void CombineSkyItems(ref List<SkyItem> items)
    {
        SkyItem skyItem = items[0];
        // The merged item inherits the first item's data, target and tier, with no citizen.
        SkyItemContainer sic = new SkyItemContainer(skyItem.item, skyItem.goToTransform, null, skyItem.skyItemTier);
        StartCoroutine(RemoveListGameObjectRoutineWithCallback(items, AddCombinedSkyItem, sic));
    }
    protected void AddCombinedSkyItem(SkyItemContainer sic)
    {
        // One tier up. With numberOfSkyItemsForCombine at 3, three tier1 items give one tier2;
        // that add runs CheckSkyItems again, so if two tier2 items of that noun already exist, the
        // three merge into tier3.
        AddSkyItem(sic.itemData, sic.goToTransform, sic.citizen, (SkyItem.SkyItemTier)((int)sic.skyItemTier + 1));
    }
    protected List<ItemDatabase.Noun> GetItemTypesInList(List<SkyItem> skyItems)
    {
        List<ItemDatabase.Noun> itemTypes = new List<ItemDatabase.Noun>();
        for (int i = 0; i < skyItems.Count; i++)
        {
            if (!itemTypes.Contains(skyItems[i].item.itemType))
                itemTypes.Add(skyItems[i].item.itemType);
        }
        return itemTypes;
    }
    #endregion
}

#region SkyItemContainer
/// <summary>
/// Carries what a merged item needs across the coroutine callback.
/// </summary>
[System.Serializable]
public class SkyItemContainer
{
    public ItemData itemData;
    public Transform goToTransform;
    public Citizen citizen;
    public SkyItem.SkyItemTier skyItemTier;

    public SkyItemContainer()
    {
    }
    public SkyItemContainer(ItemData itemData, Transform goToTransform, Citizen citizen, SkyItem.SkyItemTier skyItemTier)
    {
        this.itemData = itemData;
        this.goToTransform = goToTransform;
        this.citizen = citizen;
        this.skyItemTier = skyItemTier;
    }
    public SkyItemContainer(SkyItemContainer skyItemContainer)
    {
        this.itemData = skyItemContainer.itemData;
        this.goToTransform = skyItemContainer.goToTransform;
        this.citizen = skyItemContainer.citizen;
        this.skyItemTier = skyItemContainer.skyItemTier;
    }
}
#endregion
