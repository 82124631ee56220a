using UnityEngine;
using System;

//The CageBackendObject is used to save a giant blob / slime
[Serializable]
public class CageBackendObject : ControllerBackendObject {
	public CitizenDatabase.CitizenType citizenType;//The type of citizen locked inside the blob

	public CageBackendObject () : base () {
			
	}

	/// <summary>
	/// Passes identifier 0 on to the base constructor.
	/// </summary>
	public CageBackendObject (Vector2 position, CitizenDatabase.CitizenType citizenType) : this (position, 0, citizenType) {

	}

	public CageBackendObject (Vector2 position, int identifier, CitizenDatabase.CitizenType citizenType) : base (position, identifier) {
		this.citizenType = citizenType;
	}

	public CageBackendObject (CageBackendObject cbo) : base (cbo) {
		this.citizenType = cbo.citizenType;
	}

	/// <summary>
	/// The saved record takes its position from the cage's transform and its type from the cage's
	/// citizen data, so it matches what the live cage holds.
	/// </summary>
	public CageBackendObject (Cage cage) : base (cage.transform.position, cage.identifier) {
		citizenType = cage.citizenInCageData.citizenType;
	}
}
