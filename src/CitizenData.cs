/*
 * Scene-side citizen entry: a type plus body, head, arm and leg sprites, with type, unlock flag
 * and price refreshable from a saved record.
 */
using UnityEngine;

[System.Serializable]
public class CitizenData:DatabaseObject{
	public CitizenDatabase.CitizenType citizenType;
	public Sprite body;
    public Sprite bodyPickedup;
    public Sprite headNormal;
	public Sprite headHappy;
	public Sprite headSad;
    public Sprite headPickedup;
    public Sprite armLeft;
	public Sprite armRight;
	public Sprite legLeft;
	public Sprite legRight;

	public override void UpdateValues<T>(T input) {
		// Sprites are left alone; input is cast with as, so it must be a
		// CitizenBackendDatabaseObject.
		CitizenBackendDatabaseObject citizen = input as CitizenBackendDatabaseObject;
		citizenType = citizen.citizenType;
		unlocked = citizen.unlocked;
		price = citizen.price;
	}

	public override string GetLocalizedName() {
		return Local.STR[citizenType.ToString()];
	}
}
