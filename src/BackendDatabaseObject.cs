/// <summary>
/// A serializable pair of the unlocked flag and the price, which can be built from the two values,
/// copied from another object or taken from a DatabaseObject.
/// </summary>
[System.Serializable]
public class BackendDatabaseObject {
	public bool unlocked;
	public int price;

	public BackendDatabaseObject() {
	}

	public BackendDatabaseObject(bool unlocked, int price) {
		this.unlocked = unlocked;
		this.price = price;
	}

	public BackendDatabaseObject(BackendDatabaseObject backendObject) : this(backendObject.unlocked, backendObject.price) {
	}

	public BackendDatabaseObject(DatabaseObject databaseObject) : this(databaseObject.unlocked, databaseObject.price) {
	}
}
