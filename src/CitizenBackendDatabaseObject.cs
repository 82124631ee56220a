/*
 * Serializable save record for a citizen: its type plus the unlock flag and price kept by the base
 * class, built empty, from values, by copying another record, or from a CitizenData.
 */
using UnityEngine;

[System.Serializable]
public class CitizenBackendDatabaseObject:BackendDatabaseObject {
	public CitizenDatabase.CitizenType citizenType;

	public CitizenBackendDatabaseObject() : base() {

	}

	public CitizenBackendDatabaseObject( CitizenDatabase.CitizenType citizenType, bool unlocked, int price) : base(unlocked, price) {
		this.citizenType = citizenType;
	}

	public CitizenBackendDatabaseObject(CitizenBackendDatabaseObject citizen) : base(citizen) {
		this.citizenType = citizen.citizenType;
	}

	public CitizenBackendDatabaseObject(CitizenData citizen) : base(citizen) {
		this.citizenType = citizen.citizenType;
	}
}
