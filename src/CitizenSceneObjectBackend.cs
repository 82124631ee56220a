/*
 * Serializable scene-object record that adds the citizen type to the base data; it can be built
 * empty, copied from another record, or taken from a live Citizen.
 */
using UnityEngine;

[System.Serializable]
public class CitizenSceneObjectBackend : SceneObjectBackend
{
    public CitizenDatabase.CitizenType citizenType;

    public CitizenSceneObjectBackend ()
    {
    }

    public CitizenSceneObjectBackend (CitizenSceneObjectBackend citizenSceneObjectBackend) : base (citizenSceneObjectBackend)
    {
        citizenType = citizenSceneObjectBackend.citizenType;
    }

    public CitizenSceneObjectBackend (Citizen citizen) : base (citizen)
    {
        // A citizen that has not been set up records None.
        citizenType = citizen.citizenType;
    }
}
