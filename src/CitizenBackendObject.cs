using UnityEngine;
using System;

///The Backend for the citizens saves the position and the type of the Citizen.
[Serializable]
public class CitizenBackendObject : ControllerBackendObject {
	public CitizenDatabase.CitizenType citizenType;//The type of the Citizen that extends the CitizenData

	public CitizenBackendObject () : base () {

	}

	/// <summary>
	/// Passes identifier 0 on to the base constructor.
	/// </summary>
	public CitizenBackendObject (CitizenDatabase.CitizenType citizenType, float xPosition, float yPosition) : this (citizenType, xPosition, yPosition, 0) {

	}

	public CitizenBackendObject (CitizenDatabase.CitizenType citizenType, float xPosition, float yPosition, int identifier) : base (xPosition, yPosition, identifier) {
		this.citizenType = citizenType;
	}

	/// <summary>
	/// The base copies the shared fields, and the type is copied here.
	/// </summary>
	public CitizenBackendObject (CitizenBackendObject cbo) : base (cbo) {
		this.citizenType = cbo.citizenType;
	}

	/// <summary>
	/// Only x and y of the citizen's transform are stored, so z is not saved.
	/// </summary>
	public CitizenBackendObject (Citizen citizen) : base (citizen.transform.position.x, citizen.transform.position.y, citizen.identifier) {
		citizenType = citizen.citizenType;
	}
}
