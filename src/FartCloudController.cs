/*
 * Spawns fart clouds from a prefab, tracks them in fartsInScene and records each one's position
 * and identifier in the save state under the fartCloud type. Saved clouds are rebuilt through the
 * same AddFart path.
 */
using UnityEngine;
using System.Collections.Generic;

public class FartCloudController : ObjectController
{
    public GameObject fartCloudPrefab;
    public List<FartCloud> fartsInScene = new List<FartCloud>();

    public FartCloud AddFart(Vector2 worldCord)
    {
        GameObject fc = Instantiate(fartCloudPrefab, worldCord, Quaternion.identity) as GameObject;
        ManageInstantiatedObject(fc);
        FartCloud fart = fc.GetComponent<FartCloud>();
        fartsInScene.Add(fart);
        fart.Setup();

        // The record reads the cloud's scenePosition and identifier after Setup has run.
        GameController.instance.stateController.AddObjectToSaveState(new ControllerBackendObject(fart.scenePosition, fart.identifier), StateController.StateControllerType.fartCloud);
        return fart;
    }

    public void RemoveFartAccesser(FartCloud fart)
    {
        if (fartsInScene.Count >= 1 && fartsInScene.Contains(fart))
        {

            GameController.instance.stateController.RemoveObjectFromSaveState(fart.identifier, StateController.StateControllerType.fartCloud);
            StartCoroutine(RemoveGameObjectRoutine(fart.gameObject));
            // The list entry is removed right away here rather than waiting for the destroy
            // routine.
            fartsInScene.Remove(fart);
        }
        else
        {
            Debug.LogWarning(string.Format("You're trying to remove fart, which has not been added to the controller. This should not be possible.\nGameobject with name {0} was not initiated correctly", fart.gameObject.name));
        }
    }

    public override void ResetController()
    {
        // Iterates a copy because each removal shrinks fartsInScene.
        foreach (FartCloud f in fartsInScene.ToArray())
        {
            RemoveFartAccesser(f);
        }
    }

    protected override GameObject SetupBackendObject<T>(T backendObject)
    {
        ControllerBackendObject cbo = backendObject as ControllerBackendObject;
        // AddFart writes a fresh save record for the rebuilt cloud.
        return AddFart(new Vector2(cbo.xPosition, cbo.yPosition)).gameObject;
    }
}
