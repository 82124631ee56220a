/*
 * Spawns fart cages from a prefab, keeps each in fartCagesInScene and mirrors it into the save
 * state under this controller's type. New cages come from AddNewFartCage and saved ones from
 * SetupBackendObject, and both end in AddFartCage. Removal runs the other way: the save entry is
 * dropped, the cage is cleaned up and a coroutine destroys its object. Before destruction the cage
 * leaves the list and its caged citizen is released as a new citizen just below it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FartCageController : ObjectController 
{
    public GameObject fartCagePrefab;
    protected List<FartCage> _fartCagesInScene = new List<FartCage>();

    public List<FartCage> fartCagesInScene
    {
        get
        {
            return _fartCagesInScene;
        }
        set
        {
            _fartCagesInScene = value;
        }
    }

    #region BackEndMethods
    /// <summary>
    /// Restores one saved cage and returns its game object, or logs an error and returns null when
    /// no cage came back.
    /// </summary>
    protected override GameObject SetupBackendObject<T>(T backendObject)
    {
        FartCageBackendObject fcbo = backendObject as FartCageBackendObject;

        FartCage fc = AddFartCageFromBackend(fcbo);
        if (fc != null)
            return fc.gameObject;


        Debug.LogError("Error when setting up level from gamestate: Could add fart cage at: " + fcbo.xPosition + ", " + fcbo.yPosition);
        return null;
    }
    #endregion

    public FartCage AddNewFartCage(Vector2 worldCord, CitizenDatabase.CitizenType citizenType)
    {
        // A cage needs a real citizen type to look up, so None is refused with a warning and a
        // null result.
        if (citizenType == CitizenDatabase.CitizenType.None)
        {
            Debug.LogWarning("Cannot spawn a cage with the citizentype None");
            return null;
        }
        CitizenData cd = GameController.instance.citizenDatabase.GetCitizen(citizenType);

        return AddFartCage(worldCord, cd, true);
    }

    public FartCage AddFartCageFromBackend(FartCageBackendObject cbo)
    {
        return AddFartCageFromBackend(new Vector2(cbo.xPosition, cbo.yPosition), cbo.citizenType);
    }

    public FartCage AddFartCageFromBackend(Vector2 position, CitizenDatabase.CitizenType citizenType)
    {
        // Passes true, so a cage rebuilt from saved data is also added to the save state.
        return AddFartCage(position, GameController.instance.citizenDatabase.GetCitizen(citizenType), true);
    }
    /// <summary>
    /// Order matters here: the cage is set up before its save record is built, since that record
    /// reads the cage's identifier and caged citizen data.
    /// </summary>
    public FartCage AddFartCage(Vector2 worldCord, CitizenData citizenData, bool shouldAddToBackend) 
    {
        GameObject fc = Instantiate(fartCagePrefab, worldCord, Quaternion.identity) as GameObject;
        ManageInstantiatedObject(fc);
        FartCage nfc = fc.GetComponent<FartCage>();
        nfc.SetupFartCage(citizenData);
        fartCagesInScene.Add(nfc);
        if (shouldAddToBackend)
            GameController.instance.stateController.AddObjectToSaveState(new FartCageBackendObject(nfc), controllerType);
        return nfc;
    }

    public override void ResetController()
    {
        foreach (FartCage fartCage in fartCagesInScene)
        {
            RemoveFartCageAccesser(fartCage);
        }
    }

    #region Acessers
    public void RemoveFartCageAccesser(GameObject fartCage)
    {
        RemoveFartCageAccesser(fartCage.GetComponent<FartCage>());
    }
    public void RemoveFartCageAccesser(FartCage fartCage)
    {
        // Only cages added through this controller are removed; anything else just logs a warning.
        // The list entry itself is dropped later, in CleanupObjectBeforeDestroy.
        if (fartCagesInScene.Count >= 1 && fartCagesInScene.Contains(fartCage))
        {
            GameController.instance.stateController.RemoveObjectFromSaveState(fartCage.identifier, controllerType);
            fartCage.Cleanup();
            StartCoroutine(RemoveGameObjectRoutine(fartCage.gameObject));
            Debug.Log("Fart cage removed, with 'RemoveFartCageAccesser'");
        }
        else
        {
            Debug.LogWarning(string.Format("Something went wrong trying to remove a cage. It was not added to the scene using the cagecontroller.\nGameObject name is: {0}", fartCage.gameObject.name));
        }
    }
    #endregion

    protected override void CleanupObjectBeforeDestroy(GameObject go)
    {
        Debug.Log("Fart cage removed, with 'CleanupObjectBeforeDestroy'");
        FartCage fc = go.GetComponent<FartCage>();
        if (fc != null)
        {
            fartCagesInScene.Remove(fc);
        }

        // Frees the caged citizen as a new citizen one unit below the cage and plays its happy
        // animation.
        Citizen newCitizen = GameController.instance.citizenController.AddNewCitizen(go.transform.position - new Vector3(0, 1, 0), fc.citizenInCageData);
        newCitizen.HappyAnimationAccesser();
    }

    protected override void CleanupObjectAfterDestroy()
    {
    }
}
