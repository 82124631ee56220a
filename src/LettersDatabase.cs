/*
 * Holds the letter entries and answers unlock questions about letters and words by linear search
 * over letterObjects, matched on charType. LetterData is a letter's entry with its outline sprite
 * and number of phonetic variants. LetterBackendDatabaseObject is its saved form; its CharType
 * constructor passes 0 as the price argument to the base.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LettersDatabase : Database {
	public List<LetterData> letterObjects;

	public LettersDatabase(){

	}

	public enum letterLevel{
		Level0	= 0,
		Level1	= 1,
		Level2	= 2,
		Level3	= 3,
		Level4	= 4,
		Level5	= 5,
		Level6	= 6,
		Level7	= 7,
		Level8	= 8,
		Level9	= 9,
		Level10	= 10,
		Level11	= 11,
		Level12	= 12,
		Level13 = 13,
		Level14 = 14,
		Level15 = 15,

	}



	/// <summary>
	/// Built fresh on each read, listing unlocked letters in list order.
	/// </summary>
	public List<CharType> allUnlockedletters{
		get{
			List<CharType> allUnlockedletters = new List<CharType>();

			for (int i = 0; i < letterObjects.Count; i++){
				if(letterObjects[i].unlocked){
					allUnlockedletters.Add(letterObjects[i].charType);
				}
			}

			return allUnlockedletters;
		}
	}
		



	/// <summary>
	/// Returns null when no entry has the type.
	/// </summary>
	public LetterData GetLetterDataFromType(CharType charType){
		return letterObjects.Find(l=>l.charType == charType);
	}


	/// <summary>
	/// Types with no entry are ignored.
	/// </summary>
	public void SetCharState(CharType charType, bool state){
		if(letterObjects.Exists(l => l.charType == charType)){
			letterObjects.Find(l => l.charType == charType).unlocked = state;
		}
	}

	public bool IsCharUnlocked(CharType charType){
		if(letterObjects.Exists(l => l.charType == charType)){
			return letterObjects.Find(l => l.charType == charType).unlocked;
		}else{
			return false;
		}
	}

	/// <summary>
	/// True as soon as one character is unlocked: for A, B with only B unlocked, the result is
	/// true.
	/// </summary>
	public bool DoesWordContainUnlockedLetters(List<CharType> wordNumericValues){
		if(wordNumericValues.Intersect(allUnlockedletters).Any()) return true;

		return false;
	}


	/// <summary>
	/// Repeats are counted: with A unlocked, the letters A, A, B give 2.
	/// </summary>
	public int LettersOfWordUnlocked(List<CharType> chars){
		int count = 0;
		for (int i = 0; i < chars.Count; i++){
			count += IsCharUnlocked(chars[i]) ? 1 : 0;
		}
		return count;
	}


	public override void Save ()
	{
	}

	public override void Load ()
	{
	}
}


[System.Serializable]
public class LetterData : DatabaseObject{
	public Sprite outLineSprite;
	public CharType charType;
	public int numberOfPhonetics = 1;

	public LetterData(){
		
	}

	public override void UpdateValues <T>(T input){
		LetterBackendDatabaseObject letterBackendInput = input as LetterBackendDatabaseObject;

		charType = letterBackendInput.charType;
		price = letterBackendInput.price;
		unlocked = letterBackendInput.unlocked;

	}

	public override string GetLocalizedName(){
		return Local.STR[charType.ToString()];
	}

	public string getCharAlphabeticSoundString{
		get{
			// The sound name is the localized letter name followed by "_alphabet".
			return GetLocalizedName()+"_alphabet";
		}
	}
}

[System.Serializable]
public class LetterBackendDatabaseObject : BackendDatabaseObject{
	public CharType charType;

	public LetterBackendDatabaseObject(){
		
	}

	public LetterBackendDatabaseObject(CharType charType, bool unlocked) : base (unlocked, 0){
		this.charType = charType;
	}

	public LetterBackendDatabaseObject(LetterBackendDatabaseObject letter) : base(letter){
		charType = letter.charType;
	}

	public LetterBackendDatabaseObject(LetterData letterObject) : base(letterObject){
		charType = letterObject.charType;
	}
}
