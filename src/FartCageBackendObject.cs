/*
 * Serializable save record for one fart cage: the base record's position and identifier plus the
 * type of citizen locked inside, so a cage can be rebuilt from saved data.
 */
using UnityEngine;

[System.Serializable]
public class FartCageBackendObject : ControllerBackendObject
{
    public CitizenDatabase.CitizenType citizenType;

    public FartCageBackendObject() : base()
    {
    }
    #region Constructors
    /// <summary>
    /// Leaves the identifier at 0.
    /// </summary>
    public FartCageBackendObject(Vector2 position, CitizenDatabase.CitizenType citizenType) : this(position, 0, citizenType)
    {
    }
    public FartCageBackendObject(Vector2 position, int identifier, CitizenDatabase.CitizenType citizenType) : base(position, identifier)
    {
        this.citizenType = citizenType;
    }
    public FartCageBackendObject(FartCageBackendObject cbo) : base(cbo)
    {
        this.citizenType = cbo.citizenType;
    }
    /// <summary>
    /// Captures a live cage, taking its position from the transform and the citizen type from its
    /// caged citizen data.
    /// </summary>
    public FartCageBackendObject(FartCage fartCage) : base(fartCage.transform.position, fartCage.identifier)
    {
        this.citizenType = fartCage.citizenInCageData.citizenType;
    }
    #endregion
}
