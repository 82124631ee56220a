/*
 * Item entry of a game database: an item noun, its unlock state and price, and per-letter
 * pronunciation choices for the item's localized word. Each choice maps a letter's position in the
 * word, kept as a string key, to a phonetic index, with 1 as the default. In play mode the choices
 * live in a dictionary parsed once from jSonPhoneticsSpecialCases; outside play mode each call
 * reads and rewrites that JSON string. ItemBackendDatabaseObject is the saved form, and
 * UpdateValues copies type, unlock state and price back from it.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

[System.Serializable]
public class ItemData : DatabaseObject{
	public ItemDatabase.Noun itemType;

	private Dictionary<string, int> _phoneticsSpecialCases;
	/// <summary>
	/// Serialized source of the overrides; play-mode edits change only the cached dictionary, not
	/// this string.
	/// </summary>
	public string jSonPhoneticsSpecialCases = string.Empty;

	public ItemData(){

	}

	// special cases for pronouncing the letters
	// used because then some words can vary in pronounciation based on context
	public Dictionary<string, int> phoneticsSpecialCases {
		get {
			if(Application.isPlaying){
				if(_phoneticsSpecialCases == null){
					// If deserialization yields null, an empty dictionary is used, so the getter
					// does not return null at play time. Setting the property to null makes the
					// next read parse the string again.
					_phoneticsSpecialCases = JsonReader.Deserialize<Dictionary<string, int>>(jSonPhoneticsSpecialCases);
					if (_phoneticsSpecialCases == null) _phoneticsSpecialCases = new Dictionary<string, int>();
				}
				return _phoneticsSpecialCases;
			}else{
				Debug.LogError("phoneticsSpecialCases should only be called on runtime");
				return null;
			}
		}
		set{
			if(Application.isPlaying ){
				_phoneticsSpecialCases = value;
			}else{
				Debug.LogError("phoneticsSpecialCases should only be called on runtime");
			}
		}
	}

	public void SetPhonetics(int key, int phoneticsValue){
		if(Application.isPlaying){
			if(phoneticsSpecialCases.ContainsKey(string.Empty + key)){
				phoneticsSpecialCases.Remove(string.Empty + key);
			}
			phoneticsSpecialCases.Add(string.Empty + key, phoneticsValue);
		}else{
			string keyString = string.Empty + key;
			// key is an index into the characters of the localized word and must lie within its
			// length.
			LetterData letterData = GameController.instance.letterDatabase.GetLetterDataFromType(HelperFunctions.ConvertStringToCharTypes(GetLocalizedName())[key]);

			// Caps the choice to what the letter supports: a letter with 2 phonetics given 3 is
			// stored as 1.
			if(letterData.numberOfPhonetics < phoneticsValue){
				phoneticsValue = 1;
			}

			Dictionary<string, int> localPhonetics = JsonReader.Deserialize<Dictionary<string, int>>(jSonPhoneticsSpecialCases);
			if(localPhonetics == null) localPhonetics = new Dictionary<string, int>();

			// Remove then Add overwrites any earlier choice for the same position.
			if(localPhonetics.ContainsKey(keyString)){
				localPhonetics.Remove(keyString);
			}
			localPhonetics.Add(keyString, phoneticsValue);

			jSonPhoneticsSpecialCases = JsonWriter.Serialize(localPhonetics);
		}
	}

	public int GetPhoneticsValue(int key){
		if(Application.isPlaying){
			int returnValue = 1;
			if(phoneticsSpecialCases.TryGetValue(string.Empty+key, out returnValue)){
				return returnValue;
			}else{
				return 1;
			}
		}else{ 
			string keyString = string.Empty + key;
			Dictionary<string, int> localPhonetics = JsonReader.Deserialize<Dictionary<string, int>>(jSonPhoneticsSpecialCases);
			int returnValue = 1;

			// A null parse result and a missing key both give the default 1.
			if(localPhonetics != null && localPhonetics.TryGetValue(keyString, out returnValue)){
				return returnValue;
			}else{
				return 1; //if in a dictionary there is not value present return 1
			}

		}
	}

	public void ClearPhoneticsValues(){
		if(Application.isPlaying){
			phoneticsSpecialCases = new Dictionary<string, int>();
		}else{
			jSonPhoneticsSpecialCases = JsonWriter.Serialize(new Dictionary<string,int>());
		}

	}



	public override void UpdateValues <T>(T input){
		ItemBackendDatabaseObject itemBackendInput = input as ItemBackendDatabaseObject;

		itemType = itemBackendInput.itemType;
		unlocked = itemBackendInput.unlocked;
		price = itemBackendInput.price;

	}

	public override string GetLocalizedName(){
		// The lookup key is the enum name in lower case.
		return Local.STR[itemType.ToString().ToLower()];
	}

	public List<int> GetLocalizedIntList(){
		List<int> returnList = new List<int>();
		string localWordString = this.GetLocalizedName();
		for (int i = 0; i < localWordString.Length; i++) {
			// One entry per character, in word order.
			returnList.Add(HelperFunctions.CharToAlphabetPosition(localWordString[i]));
		}

		return returnList;
	}

	public AudioClip itemAudio{
		get{
			return LocalizationController.@get.GetAudioClipByName(itemType.ToString().ToLower());

		}
	}

}

[System.Serializable]
public class ItemBackendDatabaseObject : BackendDatabaseObject{
	public ItemDatabase.Noun itemType = ItemDatabase.Noun.none;

	public ItemBackendDatabaseObject(){

	}

	public ItemBackendDatabaseObject(ItemDatabase.Noun itemType, bool unlocked, int price) : base (unlocked, price){
		this.itemType = itemType;
	}

	public ItemBackendDatabaseObject(ItemBackendDatabaseObject item) : base(item){
		itemType = item.itemType;
	}

	public ItemBackendDatabaseObject(ItemData item) : base(item){
		itemType = item.itemType;
	}
}
