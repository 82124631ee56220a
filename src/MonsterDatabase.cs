/*
 * Keeps monster entries and converts them to and from their saved form. Save passes monsterData
 * and backendMonsters to the base class's generic Save, and Load asks the base to load
 * MonsterBackendDatabaseObject entries. ConvertToDatabaseObject and ConvertToBackendObject move
 * values between the two lists, pairing entries on monsterType. MonsterData.UpdateValues copies
 * type, price, unlock state and speed, leaving the animator as set on the entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterDatabase : Database {
	
	public List<MonsterData> monsterData = new List<MonsterData>();
	/// <summary>
	/// Replaced with a new list on each ConvertToBackendObject.
	/// </summary>
	protected List<MonsterBackendDatabaseObject> backendMonsters;

	public MonsterDatabase(){

	}

	public enum MonsterType{
		none = -1,
		slime = 0,
		tickle = 1,
		fart = 2,
		thief = 3
	}

	public MonsterData GetMonsterDataFromType(MonsterType monsterType){
		return monsterData.Find(m=>m.monsterType == monsterType);
	}

	public List<MonsterData> GetAvailableMonsters(){
		return GetAvailable<MonsterData>(monsterData);
	}

	public void SetMonsterState(MonsterType monsterType, bool state){
		// Sets the unlock state of the first entry with this type.
		monsterData.Find(m=>m.monsterType == monsterType).unlocked = state;
	}


	public override void Save ()
	{
		this.Save<MonsterData, MonsterBackendDatabaseObject>(monsterData, ref backendMonsters);
	}

	public override void Load ()
	{
		Load<MonsterBackendDatabaseObject>();
	}
		

	public override void ConvertToDatabaseObject<T>(List<T> input)
	{
		List<MonsterBackendDatabaseObject> backendObjects = new List<MonsterBackendDatabaseObject>();
		// The empty list above is discarded; the input must be a list of
		// MonsterBackendDatabaseObject.
		backendObjects = input as List<MonsterBackendDatabaseObject>;

		//for each readObject find the corresponding databaseObject and update it with the readObject
		for(int i = 0; i < backendObjects.Count; i++){
			// A saved entry whose monsterType matches no entry is skipped and changes nothing.
			MonsterData correspondingObject = monsterData.Find(j => j.monsterType == backendObjects[i].monsterType);
			if(correspondingObject != null){
				correspondingObject.UpdateValues(backendObjects[i]);
			}else{
				/// if some databaseobject is no longer e.g. commented this can happen
			}
		}
	}
	public override void ConvertToBackendObject<T>(List<T> input)
	{
		List<MonsterData> workingObject = new List<MonsterData>();
		workingObject = input as List<MonsterData>;

		// A fresh list, so entries from an earlier conversion do not carry over.
		backendMonsters = new List<MonsterBackendDatabaseObject>();

		for(int i = 0; i < workingObject.Count; i++){
			backendMonsters.Add(new MonsterBackendDatabaseObject(workingObject[i]));
		}
	}


}

[System.Serializable]
public class MonsterData : DatabaseObject{
	public MonsterDatabase.MonsterType monsterType;
	public RuntimeAnimatorController animator;
	public float speed;


	public MonsterData(){

	}

	public override void UpdateValues <T> (T input){
		MonsterBackendDatabaseObject basebackendInput = input as MonsterBackendDatabaseObject;
		monsterType = basebackendInput.monsterType;
		price = basebackendInput.price;
		unlocked = basebackendInput.unlocked;
		speed = basebackendInput.speed;
		 
	}

	public override string GetLocalizedName(){
		return Local.STR[monsterType.ToString()];
	}
}

[System.Serializable]
public class MonsterBackendDatabaseObject : BackendDatabaseObject{
	public MonsterDatabase.MonsterType monsterType;
	public float speed;


	public MonsterBackendDatabaseObject(){

	}

	/// <summary>
	/// Passes 0 as the price argument to the base constructor.
	/// </summary>
	public MonsterBackendDatabaseObject(MonsterDatabase.MonsterType monsterType, float speed, bool unlocked) : base (unlocked, 0){
		this.monsterType = monsterType;
		this.speed = speed;
	}

	public MonsterBackendDatabaseObject(MonsterBackendDatabaseObject monster) :base (monster){
		monsterType = monster.monsterType;
		speed = monster.speed;
	}

	public MonsterBackendDatabaseObject(MonsterData monster) :base (monster){
		monsterType = monster.monsterType;
		speed = monster.speed;
	}
}
