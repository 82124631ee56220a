using UnityEngine;
using System.Collections.Generic;
using System;

public class LettersController : ObjectController {
	// sky letter prefab
	public GameObject skyLetterPrefab;

	// spellword prefab
	public GameObject spellWordPrefab;

	// in cases, a scenario may indicate to us that we would like to create a new Spellword after the spawning phase,
	// so we queue up this value to do it after we resolve the jumping
	public Action createSpellwordCallback;

	// store the spellword
	protected Spellword _spellword;
	public Spellword spellword;

	// originated from
	protected Transform _transformOriginSpellword;

	// set/get of our spellword transform in the hierarchy (following the structure)
	public Transform transformOriginSpellword
	{
		get
		{
			return _transformOriginSpellword;
		}

		protected set
		{
			_transformOriginSpellword = value;
		}
	}

	// contains all the letters currently in the scene that spells out a message
	protected List<SkyLetter> _skyLettersInScene = new List<SkyLetter>();
	public List<SkyLetter> skyLettersInScene
	{
		get
		{
			return _skyLettersInScene;
		}
		
		protected set
		{
			_skyLettersInScene = value;
		}
	}

	// invoked everytime this value is set, which is often
	public Action<int> CurrentAllowedLettersInSceneChangedEvent;

	/// <summary>
	/// The setter raises the event on every assignment, even when the value is unchanged.
	/// </summary>
	protected int _currentAllowedLettersInScene;
	public int currentAllowedLettersInScene
	{
		get
		{
			return _currentAllowedLettersInScene;
		}

		set
		{
			_currentAllowedLettersInScene = value;

			// ping anyone that this value was changed
			if (CurrentAllowedLettersInSceneChangedEvent != null)
			{
				CurrentAllowedLettersInSceneChangedEvent(value);
			}
		}
	}

	// Gets the max letters.
	protected int maxLettersInscene
	{
		get
		{
			// Half the unlocked letters, clamped. For example, 9 unlocked gives 4; with a minimum
			// of 5 and a maximum of 8 it becomes 5.
			return Mathf.Clamp(GameController.instance.letterDatabase.allUnlockedletters.Count / 2, minimumLettersInTheSky, maximumLettersInTheSky);
		}
	}

	CharType lockToNewSkyLetterToChar;				// the character the next sky letter is locked to while the lock is inforced
	bool inforceCharLock = false;					// acts as a boolean indicator
	/// <summary>
	/// While locked, every new sky letter gets this character and any requested value is ignored,
	/// until FreeCharLock is called.
	/// </summary>
	public void InforceSkyLetterCharLock( CharType c )
	{
		lockToNewSkyLetterToChar = c;
		inforceCharLock = true;							// lock the char to a character
	}
	public void FreeCharLock()
	{
		inforceCharLock = false;						// release the lock
	}

	public int minimumLettersInTheSky;
	public int maximumLettersInTheSky;

	public Action ResetSpellWordEvent;

	private float spellWordDefaultHeightOffset = 1.5f;

	// adds a skyletter and returns it
	public SkyLetter AddSkyLetter( Vector3 worldPosition, Vector3 spawnPosition, Globals.AreaLevel areaLevel )
	{
		// -1 means no letter was requested, so one is picked.
		return AddSkyLetter(worldPosition, spawnPosition, -1, areaLevel);
	}

	public SkyLetter AddSkyLetter( Vector3 worldPosition, Vector3 spawnPosition, CharType charType, Globals.AreaLevel areaLevel )
	{
		return AddSkyLetter(worldPosition, spawnPosition, (int)charType, areaLevel);
	}

	/// <summary>
	/// Returns null when the area level is at its cap, so callers must check. Online spectators
	/// skip the cap.
	/// </summary>
	public SkyLetter AddSkyLetter( Vector3 worldPosition, Vector3 spawnPosition, int letterValue, Globals.AreaLevel areaLevel )
	{
		// we cannot spawn too many letters in this object scene, so we check for a valid instantiation chance
		if(!CanSpawnMoreLetters(areaLevel) && !GameController.instance.isOnlineSpectator)
		{
			Debug.Log("can't make letter");
			return null;
		}

		// create new figure from prefab
		GameObject go = Instantiate(skyLetterPrefab, new Vector3(spawnPosition.x, spawnPosition.y, 0), Quaternion.identity) as GameObject;
		// Must come before other setup: it names and parents the object, and needs parentObject to
		// be assigned.
		ManageInstantiatedObject(go);

		// keep track of instantiated skyletter
		SkyLetter skyLetter = go.GetComponent<SkyLetter>();
		skyLettersInScene.Add(skyLetter);

		skyLetter.partOfAreaLevel = areaLevel;

		// if the char lock is inforced, lock the char to that spce
		if( inforceCharLock == true )
		{
			skyLetter.letterNumericValue = (int) lockToNewSkyLetterToChar;
		}
		else
		{
			if( letterValue == -1 ) // we did not specify a letter value
			{
				// Passing -1 on means no letter is excluded from the random pick.
				skyLetter.letterNumericValue = MakeLetterAsInt(letterValue);
			}
			else
			{
				skyLetter.letterNumericValue = letterValue;
			}
		}

		skyLetter.ScaleTransformUpAccesser(worldPosition);

		return skyLetter;
	}

	public void PlayLetterSound(CharType charType) {

		// without a spellword there is no phonetic sound to play
		if(spellword == null) {
			AudioController.instance.PlayLetterAlphabeticFromCharType(charType);
			return;
		}

		// The phonetic sound is looked up through the localized string for the character's name.
		AudioController.instance.PlayLetterPhoneticFromCharType(charType, spellword.GetPhonetics(Local.STR[charType.ToString()]));
	}

	// Determines whether this spellword is tied to the transform t.
	public bool IsSpellwordTiedToTransform( Transform t )
	{
		if(spellword != null)
		{
			// Always false without a spellword, even if the origin transform is still set.
			return t == transformOriginSpellword;
		}
		return false;
	}

	// Clickeds the object with noun. We put this here and then have a googly at this, so when you have tapped a letter you can 
	// reset the letter queui before a word is decided
	public void ClickedObjectWithNoun( ItemDatabase.Noun itemType, Citizen citizen )
	{
		// Tapping the same citizen again dismisses the spellword instead of creating a new one.
		if(!IsSpellwordTiedToTransform(citizen.transform))
		{
			CreateNewSpellWordFromItemType( itemType, citizen );
		}
		else
		{
			ResetSpellWord();
		}
	}	

	public void CreateNewSpellWord( Building parentStructure, ItemData itemData, Citizen citizen )
	{
		// create new spellword
		GameObject go = Instantiate( spellWordPrefab, citizen.transform.position, Quaternion.identity ) as GameObject;

		// and remember it
		spellword = go.GetComponent<Spellword>();
		spellword.InitCitizenItem( itemData, parentStructure.transform, citizen );
	}

	public void CreateNewSpellWordFromItemType(ItemDatabase.Noun itemType)
	{
		CreateNewSpellWordFromItemType(itemType, GameController.instance.citizenController.GetRandomCitizen());
	}

	public void CreateNewSpellWordFromItemType(ItemDatabase.Noun itemType, Citizen citizen) {

		// A finished spellword blocks any new one. An unfinished one is reset first.
		if( spellword != null )
		{
			if(spellword.finished) {
				return;
			}

			ResetSpellWord();
		}

		// get structure
		Building parentStructure = GameController.instance.buildingController.GetBuildingFromItemType( itemType );
		if( parentStructure == null )
		{
			parentStructure = GameController.instance.buildingController.GetRandomStructure();
		}

		// the spellword originates from the given citizen
		transformOriginSpellword = citizen.transform;

		// resolve the itemID with the database
		ItemData itemData = GameController.instance.itemDatabase.GetItem( itemType );

		// make a new spell word
		CreateNewSpellWord( parentStructure, itemData, citizen );
	}

	public void ClickedObjectWithVerb( VerbumDatabase.Verb verb, Transform t )
	{
		ClickedObjectWithVerb( verb, t, spellWordDefaultHeightOffset );
	}

	public void ClickedObjectWithVerb( VerbumDatabase.Verb verb, Transform t, float heightOffset )
	{
		if(!IsSpellwordTiedToTransform(t))
		{
			CreateNewSpellWordFromVerb( t, verb, heightOffset );
		}
		else
		{
			GameController.instance.lettersController.ResetSpellWord();
		}
	}

	public void CreateNewSpellWordVerb( Transform parentStructure, VerbumData verbum, float heightOffset )
	{
		// create new spellword
		GameObject go = Instantiate( spellWordPrefab, parentStructure.position, Quaternion.identity ) as GameObject;

		// and remember it
		spellword = go.GetComponent<Spellword>();

		// so we know where this came from
		transformOriginSpellword = parentStructure;

		// assign data we need
		spellword.InitVerb( verbum, parentStructure, heightOffset );

		//needed  for anything that must wait for jumping
		if (createSpellwordCallback != null) {
			// Cleared after invoking so the queued action runs only once. Only the verb path fires
			// it.
			createSpellwordCallback();
			createSpellwordCallback = null;
		}
	}

	public void CreateNewSpellWordFromVerb( Transform parentBuilding, VerbumDatabase.Verb verbumType )
	{
		 CreateNewSpellWordFromVerb( parentBuilding, GameController.instance.verbumDatabase.GetVerbum(verbumType) );
	}

	public void CreateNewSpellWordFromVerb( Transform parentBuilding, VerbumDatabase.Verb verbumType, float heightOffset )
	{
		CreateNewSpellWordFromVerb( parentBuilding, GameController.instance.verbumDatabase.GetVerbum(verbumType), heightOffset);
	}

	public void CreateNewSpellWordFromVerb( Transform parentBuilding, VerbumData verbumData )
	{
		CreateNewSpellWordFromVerb( parentBuilding, verbumData, spellWordDefaultHeightOffset );
	}

	public void CreateNewSpellWordFromVerb( Transform parentBuilding, VerbumData verbumData, float heightOffset )
	{
		if( spellword != null )
		{
			if(spellword.finished) {
				return;
			}

			ResetSpellWord();
		}

		if( parentBuilding == null )
		{
			// A null parent falls back to a random structure.
			parentBuilding = GameController.instance.buildingController.GetRandomStructure().transform;
		}
		
		CreateNewSpellWordVerb( parentBuilding, verbumData, heightOffset );
	}

	public override void ResetController() {

		// reset any active spellword
		if( spellword != null ) {
			spellword.Quit();
		}

		// Iterates a copy because the loop removes entries from the live list.
		SkyLetter [] skyLettersLocal = skyLettersInScene.ToArray();
		for(int i = 0, count = skyLettersLocal.Length; i < count; i++)
		{
			skyLettersLocal[i].RemoveLetter();
			skyLettersInScene.Remove(skyLettersLocal[i]);
		}
	}

	public void ResetSpellWord() {
		// A spelled word is kept. No event is raised, and the references are left as they are.
		if (spellword != null && spellword.WordSpelled()) {
			return;
		}
		if( spellword != null )
		{
			// notify listeners
			if (ResetSpellWordEvent != null) {
				// Listeners are notified before Quit, while the spellword still exists.
				ResetSpellWordEvent();
			}
			spellword.Quit();
		}

		spellword = null;
		transformOriginSpellword = null;
	}

	public void RemoveLatestSkyletter( Vector3 worldPosition, Vector3 spawnPosition )
	{
		// The list must not be empty. The level is read before removal so the replacement lands in
		// the same area level, where a slot was just freed.
		Globals.AreaLevel level = skyLettersInScene [skyLettersInScene.Count - 1].partOfAreaLevel;
		RemoveLetter( skyLettersInScene[skyLettersInScene.Count-1] );
		AddSkyLetter( worldPosition, spawnPosition, level );
	}

	public bool ShouldSpawnLetter()
	{
		// Counts letters across all levels against the unlocked-letter cap. The per-level overload
		// uses currentAllowedLettersInScene instead.
		int maximumLettersInScene = Mathf.Clamp(GameController.instance.letterDatabase.allUnlockedletters.Count / 2, minimumLettersInTheSky, maximumLettersInTheSky);

		if(skyLettersInScene.Count < maximumLettersInScene)
		{
			return true;
		}

		return false;
	}

	public bool ShouldSpawnLetter( Globals.AreaLevel areaLevel )
	{
		return CanSpawnMoreLetters( areaLevel );
	}

	bool skyLettersHidden = false;
	protected bool CanSpawnMoreLetters( Globals.AreaLevel areaLevel )
	{
		int levelCount = 0;
		for (int i = 0; i < skyLettersInScene.Count; i++) {
			if (skyLettersInScene [i].partOfAreaLevel == areaLevel) {
				levelCount++;
			}
		}
		// The cap is per area level. For example, with currentAllowedLettersInScene at 10, a
		// minimum of 2 and a maximum of 5, each level allows 5 letters.
		return levelCount < Mathf.Clamp( currentAllowedLettersInScene, minimumLettersInTheSky, maximumLettersInTheSky );
	}

	public int MakeLetterAsInt()
	{
		return MakeLetterAsInt(-1);
	}

	// overload
	public int MakeLetterAsInt(int disabledLetter)
	{
		// if we have a spellword
		if( spellword != null && spellword.finished == false && spellword.letters != null)
		{
			// inspect the questionLetters to see if there are places we can put letters down
			foreach( QuestionLetter ql in spellword.letters )
			{
				if( ql.answered == false ) // we haven't answered yet
				{
					// The integer Range excludes its upper bound, so this yields 0 to 3, and
					// values below 2 give half the chance. Earlier unanswered letters are tried
					// first, so they are favoured.
					float percentageToGrantLetter = UnityEngine.Random.Range(0,4);	// 1/2 chance

					if(percentageToGrantLetter < 2)
					{
						return ql.letterNumericValue;
					}
				}
			}
		}

		// The integer Range excludes its upper bound, so the index is always valid while at least
		// one letter is unlocked.
		int letterToReturn = (int)GameController.instance.letterDatabase.allUnlockedletters[UnityEngine.Random.Range(0, GameController.instance.letterDatabase.allUnlockedletters.Count)];

		// sometimes you just don't want the letter to be the one you pass, for whatever reason
		if( disabledLetter != -1 && GameController.instance.letterDatabase.allUnlockedletters.Count > 1)
		{
			while(letterToReturn == disabledLetter)
			{
				letterToReturn = (int)GameController.instance.letterDatabase.allUnlockedletters[UnityEngine.Random.Range(0, GameController.instance.letterDatabase.allUnlockedletters.Count )];
			}
		}

		return letterToReturn;
	}
	
	// forces the removal of the spellword
	public void RemoveSpellword()
	{
		// Drops the references without calling Quit or raising ResetSpellWordEvent.
		spellword = null;

		transformOriginSpellword = null;
	}

	public void RemoveLetter( SkyLetter skyLetter ) {
		skyLettersInScene.Remove(skyLetter);
		skyLettersInScene.TrimExcess();
		skyLetter.RemoveLetter();
	}

	public void OnSkyLetterHiddenChange(bool state) {
		skyLettersHidden = state;
	}

	public bool SkyLettersHidden() {
		return skyLettersHidden;
	}
}
