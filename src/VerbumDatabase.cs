/*
 * Keeps verb entries and converts them to and from their saved form. Save and Load use the base
 * class's generic methods, and the Convert methods pair entries on verbType. UpdateValues copies
 * back only verb type, price and unlock state, so the animator, interaction count, offset and
 * second sprite of a VerbumData stay as set on the entry. The database also holds references to a
 * verb tool object and an exit button.
 */
using System.Collections.Generic;
using UnityEngine;

public class VerbumDatabase : Database {

	public List<VerbumData> verbums = new List<VerbumData>();
	/// <summary>
	/// Replaced with a new list on each ConvertToBackendObject.
	/// </summary>
	protected List<VerbumBackendDatabaseObject> backendVerbs = new List<VerbumBackendDatabaseObject>();

	public GameObject verbToolObject;
	public GameObject exitButton;

	public enum Verb{
		none = -1,
		Blow = 0,
		Break = 1, 
		Clean = 2, 
		Cut = 3, 
		Dance = 4, 
		Fly = 5, 
		Free = 6, 
		Hack = 7, 
		Hammer = 8, 
		Hit = 9, 
		Jump = 10,
		Kiss = 11,
		Pop = 12, 
		Saw = 13, 
		Sing = 14, 
		Sleep = 15, 
		Squeeze = 16, 
		Wind = 17

	}

	public VerbumData GetVerbum(Verb verb){
		return verbums.Find(v=>v.verbType == verb);
	}

	public List<VerbumData> GetAvailableVerbums(){
		return GetAvailable<VerbumData>(verbums);

	}

	public override void Save ()
	{
		this.Save<VerbumData, VerbumBackendDatabaseObject>(verbums, ref backendVerbs);
	}

	public override void Load ()
	{
		this.Load<VerbumBackendDatabaseObject>();
	}
		
	// CONVERT TO DATABASE OBJECT
	public override void ConvertToDatabaseObject<T> (List<T> input){
		List<VerbumBackendDatabaseObject> backendObjects = new List<VerbumBackendDatabaseObject>();
		// The empty list above is discarded; the input must be a list of
		// VerbumBackendDatabaseObject.
		backendObjects = input as List<VerbumBackendDatabaseObject>;

		//for each readObject find the corresponding databaseObject and update it with the readObject
		for(int i = 0; i < backendObjects.Count; i++){

			// First entry with the same verb; saved entries with no match are skipped.
			VerbumData correspondingObject = verbums.Find(j => j.verbType == backendObjects[i].verbType);

			if (correspondingObject != null) {
				correspondingObject.UpdateValues (backendObjects [i]);
			} else {
				/// if some databaseobject is no longer e.g. commented this can happen
			}
		}
	}


	////CONVERT IN BACKEND OBJECT
	public override void ConvertToBackendObject<T>(List<T> input)
	{
		List<VerbumData> workingObject = new List<VerbumData> ();

		workingObject = input as List<VerbumData>;

		// One saved entry per verb entry, in list order.
		backendVerbs = new List<VerbumBackendDatabaseObject> ();

		for (int i = 0; i < workingObject.Count; i++) {
			backendVerbs.Add (new VerbumBackendDatabaseObject (workingObject[i]));
		}
	}
}


[System.Serializable]
public class VerbumData : DatabaseObject
{
	public VerbumDatabase.Verb verbType;
	public RuntimeAnimatorController animator;
	public int interactionCounts;
	public Vector2 offset;
	public Sprite sprite2;

	public VerbumData(){
	}

	public override void UpdateValues <T>(T input)
	{
		VerbumBackendDatabaseObject verbBackendInput = input as VerbumBackendDatabaseObject;
		verbType = verbBackendInput.verbType;
		price = verbBackendInput.price;
		unlocked = verbBackendInput.unlocked;
	}




	public List<int> GetLocalizedIntList(){
		List<int> returnList = new List<int>();
		string localWordString = this.GetLocalizedName();
		for (int i = 0; i < localWordString.Length; i++) {
			// Each character becomes its alphabet position, in word order.
			returnList.Add(HelperFunctions.CharToAlphabetPosition(localWordString[i]));
		}

		return returnList;
	}

	public override string GetLocalizedName(){
		// Text and audio both use the lowercased enum name as key, so Jump becomes "jump".
		return Local.STR[verbType.ToString().ToLower()];
	}

	public AudioClip verbumAudio{
		get{

			return LocalizationController.@get.GetAudioClipByName (verbType.ToString ().ToLower ());

		}
	}
}


// custom data for database object to read at runtime
[System.Serializable]
public class VerbumBackendDatabaseObject : BackendDatabaseObject
{
	/// <summary>
	/// Stays none until a constructor sets it.
	/// </summary>
	public VerbumDatabase.Verb verbType = VerbumDatabase.Verb.none;

	public VerbumBackendDatabaseObject ()
	{
	}

	public VerbumBackendDatabaseObject (VerbumDatabase.Verb verbType, bool unlocked, int price) : base (unlocked, price)
	{
		this.verbType = verbType;
	}

	public VerbumBackendDatabaseObject (VerbumBackendDatabaseObject verb) : base (verb)
	{
		verbType = verb.verbType;
	}

	public VerbumBackendDatabaseObject (VerbumData verb) : base (verb)
	{
		verbType = verb.verbType;
	}


}
