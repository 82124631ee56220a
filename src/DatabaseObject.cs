/*
 * The base entry of a database, holding the unlock state, price and sprite. UpdateValues refreshes
 * it from a backend object read from the config file.
 */
using UnityEngine;

[System.Serializable]
public class DatabaseObject {
	public bool unlocked;
	public int price;
	public Sprite sprite;

	// takes the values read from the config file
	public virtual void UpdateValues<T>(T input) {
		// The input must be a BackendDatabaseObject or a subclass of it.
		BackendDatabaseObject backendInput = input as BackendDatabaseObject;
		unlocked = backendInput.unlocked;
		price = backendInput.price;
	}

	public virtual string GetLocalizedName() {
		return string.Empty;
	}
}
