/*
 * Keeps the town's structure entries, with their grid sizes and build times, and converts them to
 * and from their saved form. Save and Load go through the base class's generic methods, and the
 * two Convert methods move values between structures and backendStructures, pairing entries on
 * structureType. BuildingData holds the grid footprint and placement time that roads share.
 * StructureData adds citizens, items, unlock order and sprites. Lists are copied into new
 * instances at each conversion, so an entry and its saved form do not share a list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StructureDatabase : Database
{
	public List<StructureData> structures;
	protected List<StructureBackendDatabaseObject> backendStructures;

	public enum StructureType
	{
		none	=	-1,
		bakery 	= 	0,
		chineseRestaurant = 1,
		farm	=	2,
		greenGrocery	=	3,
		hairSalon	=	4,
		hospital	=	5,
		library	=	6,
		mechanicShop	=	7,
		paintShop	=	8,
		petShop	=	9,
		spaceStation	=	10,
		zoo	=	11,
		park = 12,
		cirkus = 13,
		policeStation = 14,
		candyStore = 15,
		fireStation = 16,
		postHouse = 17,
		school = 18,
		kinderGarten = 19,
		playground = 20,
		musicShop = 21,
		fashionStore = 22, 
		toyShop = 23
	}

	public StructureData GetStructure(StructureType type){
		return structures.Find(s=>s.structureType == type);
	}


	public List<StructureData> GetUnlockedStructures(){
		return GetAvailable<StructureData>(structures);

	}

	public void SetStructureState(StructureType type, bool state){
		try{
			// If no structure has the type, Find returns null and the resulting exception is
			// logged rather than thrown, leaving all states unchanged.
			structures.Find(s=>s.structureType == type).unlocked = state;
		}
		catch (Exception ex) {
		// Handle exception.
		Debug.Log(string.Format("exception: {0}", ex));

		}
	}

	public override void Save (){
		this.Save<StructureData, StructureBackendDatabaseObject>(structures, ref backendStructures);
	}
	public override void Load (){
		this.Load<StructureBackendDatabaseObject>();
	}



	public override void ConvertToDatabaseObject<T>(List<T> input){
		List<StructureBackendDatabaseObject> backendObjects = new List<StructureBackendDatabaseObject>();
		backendObjects = input as List<StructureBackendDatabaseObject>;

		//for each readObject find the corresponding databaseObject and update it with the readObject
		for(int i = 0; i < backendObjects.Count; i++){
			// Saved entries with no matching structure are skipped.
			StructureData correspondingObject = structures.Find(j => j.structureType == backendObjects[i].structureType);
			if(correspondingObject != null){
				correspondingObject.UpdateValues(backendObjects[i]);
			}else{
				/// if some databaseobject is no longer e.g. commented this can happen
			}
		}
	}
	public override void ConvertToBackendObject<T>(List<T> input)
	{
		List<StructureData> workingObject = new List<StructureData>();
		workingObject = input as List<StructureData>;

		// Rebuilt from scratch on each conversion, in list order.
		backendStructures = new List<StructureBackendDatabaseObject>();

		for(int i = 0; i < workingObject.Count; i++){
			backendStructures.Add(new StructureBackendDatabaseObject(workingObject[i]));
		}
	}

}





// STRUCTURE DATABASE ___________________________________________



[System.Serializable]
public class BuildingData : DatabaseObject{
	
	/// <summary>
	/// Footprint in grid cells along x and y.
	/// </summary>
	public int xSize;
	public int ySize;
	public int buildTime;
	public bool canPlaceOnBlockedByNeighbor;
	/// <summary>
	/// Read and written only through placementTimeStamp.
	/// </summary>
	protected DateTime _placementTimeStamp;

	public bool checkNeighbours = true;

	public BuildingData(){

	}


	public DateTime placementTimeStamp{
		get {
			return _placementTimeStamp;
		}
		set {
			_placementTimeStamp = value;
		}
	}
}

[System.Serializable]
public class StructureData : BuildingData{

	public StructureDatabase.StructureType structureType;
	public List<CitizenDatabase.CitizenType> citizenType;

	public bool availableInSchoolVersion;

	public int unlockOrder;

	public Sprite packingSprite;
	public Sprite slimeSprite;
	public Sprite bluePrintSprite;

	public List<ItemDatabase.Noun> itemTypes;


	public StructureData(){

	}

	/// <summary>
	/// Sprites, availableInSchoolVersion, canPlaceOnBlockedByNeighbor and checkNeighbours are not
	/// copied and keep their current values.
	/// </summary>
	public override void UpdateValues <T> (T input){
		StructureBackendDatabaseObject structureBackendInput = input as StructureBackendDatabaseObject;
		structureType = structureBackendInput.structureType;
		// Both lists in the saved entry must be non-null, since the List copy constructor throws
		// on null.
		citizenType = new List<CitizenDatabase.CitizenType>(structureBackendInput.citizenType);
		unlockOrder = structureBackendInput.unlockOrder;
		xSize = structureBackendInput.xSize;
		ySize = structureBackendInput.ySize;
		buildTime = structureBackendInput.buildTime;
		itemTypes = new List<ItemDatabase.Noun>(structureBackendInput.itemTypes);
		price = structureBackendInput.price;
		unlocked = structureBackendInput.unlocked;
	}

	public override string GetLocalizedName(){
		// Uses the enum name as it is, while wordSound lowers it first.
		return Local.STR[structureType.ToString()];
	}

	public AudioClip wordSound{
		get{
			return LocalizationController.@get.GetAudioClipByName(structureType.ToString().ToLower());
		}
	}

	public float citizenSpawnOffset{
		get{
			// The cast comes before the division to keep the half: ySize 3 gives 1.5, not 1.
			return (float)ySize/2;
		}
	}
		
}

[System.Serializable]
public class StructureBackendDatabaseObject : BackendDatabaseObject{
	public StructureDatabase.StructureType structureType;
	public List<CitizenDatabase.CitizenType> citizenType;

	public int unlockOrder;

	public int xSize;
	public int ySize;
	public int buildTime;
	public List<ItemDatabase.Noun> itemTypes;

	public StructureBackendDatabaseObject(){

	}

	public StructureBackendDatabaseObject(StructureBackendDatabaseObject structureBackendDatabaseObject) : base(structureBackendDatabaseObject){
		structureType = structureBackendDatabaseObject.structureType;
		citizenType = new List<CitizenDatabase.CitizenType>(structureBackendDatabaseObject.citizenType);
		unlockOrder = structureBackendDatabaseObject.unlockOrder;
		xSize = structureBackendDatabaseObject.xSize;
		ySize = structureBackendDatabaseObject.ySize;
		buildTime = structureBackendDatabaseObject.buildTime;
		itemTypes = new List<ItemDatabase.Noun>(structureBackendDatabaseObject.itemTypes);
	}

	/// <summary>
	/// Copies the lists, so later changes to the saved form leave the entry's lists untouched.
	/// </summary>
	public StructureBackendDatabaseObject(StructureData structureData) : base (structureData){
		structureType = structureData.structureType;
		citizenType = new List<CitizenDatabase.CitizenType>(structureData.citizenType);
		unlockOrder = structureData.unlockOrder;
		xSize = structureData.xSize;
		ySize = structureData.ySize;
		buildTime = structureData.buildTime;
		itemTypes = new List<ItemDatabase.Noun>(structureData.itemTypes);
	}
}
