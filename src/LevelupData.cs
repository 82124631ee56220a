/*
 * Four serializable level-up entries, each tied to one database enum value: a decor type, a road
 * type, a noun item or a citizen type. SetData runs the base logic and then marks the matching
 * database object as unlocked or locked. DoLevelUp presents the unlock. Decor, word and citizen
 * entries queue an UnlockObject on MainGUI, with a position and an UnlockGUI state. Road entries
 * call the unlock GUI directly. Word and citizen entries place the popup over a matching building
 * when one is in the scene, and otherwise at screen centre, in the GUI camera's world space.
 */
using UnityEngine;

[System.Serializable]
public class LevelupDecorData : LevelupData
{
    public DecorDatabase.DecorType decorType;

    public override void SetData(bool unlocked, bool doLevel)
    {
        base.SetData(unlocked, doLevel);
        GameController.instance.decorDatabase.SetDatabaseObjectState(GameController.instance.decorDatabase.GetDecorData(decorType), unlocked);
    }

    public override void DoLevelUp()
    {
        // The shop button's position is used as the unlock object's position for every decor
        // unlock.
        Vector2 shopNullPosition = MainGUI.instance.shopButton.transform.position;

        DecorData decorData = GameController.instance.decorDatabase.GetDecorData(decorType);
        // When the decor type has no database entry, nothing is queued.
        if (decorData != null)
        {
            UnlockObject newObject = new UnlockObject(decorData.sprite, shopNullPosition, UnlockGUI.UnlockGUIState.lettersActive);

            MainGUI.instance.AddUnlockObjectToUnlock(newObject);
        }
    }
}

[System.Serializable]
public class LevelupRoadData : LevelupData
{
    public RoadDatabase.RoadType roadType;

    public override void SetData(bool unlocked, bool doLevel)
    {
        base.SetData(unlocked, doLevel);
        GameController.instance.roadDatabase.SetDatabaseObjectState(GameController.instance.roadDatabase.GetRoadData(roadType), unlocked);
    }

    public override void DoLevelUp()
    {
        // Unlike the other entries, this queues no UnlockObject and hands the road sprite straight
        // to the unlock GUI.
        MainGUI.instance.unlockGUI.ActivateUnlockedRoad(GameController.instance.roadDatabase.GetRoadData(roadType).sprite);
    }
}

[System.Serializable]
public class LevelupWordData : LevelupData
{
    public ItemDatabase.Noun itemType;

    public override void SetData(bool unlocked, bool doLevel)
    {
        base.SetData(unlocked, doLevel);
        GameController.instance.itemDatabase.SetDatabaseObjectState(GameController.instance.itemDatabase.GetItem(itemType), unlocked);
    }

    public override void DoLevelUp()
    {
        //see if we have this building in the scene
        Structure structure = GameController.instance.buildingController.GetBuildingFromItemType(itemType);

        // Both branches below overwrite this (0,0) value.
        var worldPosition = new Vector2(0, 0);

        if (structure != null)
        {
            //in scene, instantiate unlockitem over building, convert coordinates into backend world position
            worldPosition = HelperFunctions.WorldPositionFromCameraToCamera(structure.transform.position, MainCameraControls.instance.camera, GUICamera.instance.camera);
        }
        else
        {
            //not in scene, convert coordinates into backend world position
            worldPosition = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1, GUICamera.instance.camera);
        }

        ItemData item = GameController.instance.itemDatabase.GetItem(itemType);
        if (item != null)
        {
            // The noun's name is passed along with the sprite, position and state.
            UnlockObject newObject = new UnlockObject(item.sprite, worldPosition, UnlockGUI.UnlockGUIState.itemsActive, itemType.ToString());
            MainGUI.instance.AddUnlockObjectToUnlock(newObject);
        }

        // This sits outside the null check, so the noun joins the learning pool even when no item
        // data was found.
        GameController.instance.wordController.AddNounToLearningPool(itemType);
    }
}

[System.Serializable]
public class LevelupCitizenData : LevelupData
{
    public CitizenDatabase.CitizenType citizenType;

    public override void SetData(bool unlocked, bool doLevel)
    {
        base.SetData(unlocked, doLevel);
        GameController.instance.citizenDatabase.SetDatabaseObjectState(GameController.instance.citizenDatabase.GetCitizen(citizenType), unlocked);
    }

    public override void DoLevelUp()
    {
        // SetUnlockCitizen takes a list, so the single type is wrapped in a one-element list.
        var citizenTypes = new System.Collections.Generic.List<CitizenDatabase.CitizenType>();
        citizenTypes.Add(citizenType);
        MainGUI.instance.unlockGUI.SetUnlockCitizen(citizenTypes);

        //see if we have this building in the scene

        var building = GameController.instance.buildingController.GetBuildingFromCitizenType(citizenType);

        var position = new Vector3();

        if (building == null)
        {
            position = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0.5f, 0.5f), -1, GUICamera.instance.camera);
        }
        else
        {
            // The building position is lowered by its citizenSpawnOffset before conversion. For
            // example, a building at y=4 with offset 1.5 gives y=2.5.
            position = building.transform.position - new Vector3(0, building.structureData.citizenSpawnOffset, 0);
            position = HelperFunctions.WorldPositionFromCameraToCamera(position, MainCameraControls.instance.camera, GUICamera.instance.camera);
        }

        CitizenData citizen = GameController.instance.citizenDatabase.GetCitizen(citizenType);
        if (citizen != null)
        {
            // A citizen unlock carries the whole CitizenData rather than just a sprite.
            UnlockObjectCitizen newObject = new UnlockObjectCitizen(citizen, position, UnlockGUI.UnlockGUIState.citizenActive);
            MainGUI.instance.AddUnlockObjectToUnlock(newObject);
        }
    }
}
