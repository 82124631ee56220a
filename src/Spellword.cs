/*
 * Spawns a row of QuestionLetter objects spelling one word, either a noun tied to a citizen's item
 * or a verb tied to a structure, with some letters left blank for the player to fill. Each
 * letter's answer event calls CheckWordSpelled. A fully spelled word is recorded and then
 * GoToTransform runs. That coroutine pauses the game, frames the word with the camera, flies the
 * word into the parent structure and calls ReachedTransform, which adds a sky item or starts the
 * verb interaction, and finally calls Quit. While the word is open, Update makes a noun follow its
 * citizen and shows a helping hand when the player stalls. The component also listens to
 * WordsUpdated to re-shade the unanswered letters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spellword : MoveScaleAbleObject {
	public GameObject questionLetterPrefab;
	/// <summary>
	/// Called once by ReachedTransform and then cleared, so it cannot fire twice.
	/// </summary>
	public System.Action finishedReachtransformCallback;
	
	protected ItemData item;
	protected VerbumData verb;
	protected Transform parentStructure;
	public System.Action callback;

	protected Citizen _citizen;
	protected SpellwordType spellwordType = SpellwordType.none;
	/// <summary>
	/// Sets the horizontal gap between letters and the distance of the final descent into the
	/// structure.
	/// </summary>
	public float wordSpacing;
	/// <summary>
	/// For verbs, the height above the structure where the word rests. Nouns float at twice this
	/// height above their citizen.
	/// </summary>
	public float heightOffsetToStructure;
	protected string word;
	public bool finished {get; set;}

	/// <summary>
	/// Counts seconds while none of the missing letters are in the sky, and resets to zero after
	/// each helping-hand hint.
	/// </summary>
	private float helpingHandCounter = 0.0f;
	public Citizen citizen {get{return _citizen;} set{_citizen = value;}}


	public List<QuestionLetter> letters {get; private set;}


	public void InitCitizenItem(ItemData item, Transform parentStructure, Citizen citizen){
		InitCitizenItem( item, 1, parentStructure, citizen);
	}
	/// <summary>
	/// In build mode the object destroys itself and returns, so no letters or subscriptions are
	/// created.
	/// </summary>
	public void InitCitizenItem(ItemData item, int lettersToSpell, Transform parentStructure, Citizen citizen){
		if(GameController.instance.interaction.IsBuildMode()){
			Destroy(gameObject);
			return;
		}
		SetupScaleAbleObject();
		
		spellwordType = SpellwordType.noun;
		this.item = item;
		this.citizen = citizen;
		this.parentStructure = parentStructure;
		
		word = item.GetLocalizedName();
		CreateWord( word, GameController.instance.wordController.GetWordAdaptationState_NOUN(item.itemType) );

		// Quit removes this subscription again.
		GameController.instance.wordController.WordsUpdated += SpellwordStateChanged;
	}
	
	/// <summary>
	/// Finds the first unanswered letter matching the given one and returns the item's phonetic
	/// value at that position. It returns 1 for verbs, which have no item, or when no letter
	/// matches.
	/// </summary>
	public int GetPhonetics(string letter){
		if(item != null){
			for(int i = 0; i < letters.Count; i++){
				QuestionLetter q = letters[i];
				if(!q.answered && q.letter == letter){
					return item.GetPhoneticsValue( i );
				}
			}
		}
		return 1;
	}
	
	public void InitVerb(VerbumData verbum, Transform parentStructure, float offset){
		InitVerb( verbum, 1, parentStructure, offset );
	}
	public void InitVerb(VerbumData verbum, int lettersToSpell, Transform parentStructure, float offset){
		if(GameController.instance.interaction.IsBuildMode()){
			Destroy(gameObject);
			return;
		}
		SetupScaleAbleObject();
		
		spellwordType = SpellwordType.verb;
		verb = verbum;
		this.parentStructure = parentStructure;
		word = verbum.GetLocalizedName();
		heightOffsetToStructure = offset;

		CreateWord( word, GameController.instance.wordController.GetWordAdaptationState_VERB(verbum.verbType) );

		GameController.instance.wordController.WordsUpdated += SpellwordStateChanged;

		ScaleObjectUp();
		// Rises from the structure's position to heightOffsetToStructure above it over moveTime.
		MoveLinearToPosition(this.parentStructure.position, this.parentStructure.position + new Vector3(0, heightOffsetToStructure, 0), moveTime);
	}

	protected void UnSubscribeToLetters(){
		for(int i = 0; i < letters.Count; i++){
			letters[i].setQuestionLetterAnswer -= CheckWordSpelled;
		}
	}
	
	void Update () {
		if(!finished){
			if(Input.GetKeyUp(KeyCode.Escape)){
				Quit();
			}

			// Using Time.deltaTime as the lerp factor closes only a small part of the gap each
			// frame, so the word trails the citizen smoothly while keeping its own z.
			if(spellwordType == SpellwordType.noun){
				transform.position = Vector3.Lerp(transform.position,
				                                  new Vector3(citizen.transform.position.x,
				            										citizen.transform.position.y + heightOffsetToStructure*2,
				            										transform.position.z),
				                                  Time.deltaTime);
			}
			else if(spellwordType == SpellwordType.verb){
				UpdatePositionWithInScreen_Xaxis(letters[0].transform.position, letters[letters.Count-1].transform.position);
			}
			
			// show helping-hand
			if(!IsMissingLettersPressentInTheSky()){
				// The counter only grows while no missing letter is in the sky, and it keeps its
				// value when one appears. After more than 10 seconds a hint is shown, and the
				// reset inside ShowHelpingHandOnce makes it repeat every 10 seconds.
				helpingHandCounter += Time.deltaTime;
				if(helpingHandCounter > 10.0f){
					ShowHelpingHandOnce();
				}
			}
		}
	}

	/// <summary>
	/// The counter is reset even when a tutorial is running, so no hint is shown then. The finger
	/// drags the first sky letter that is not being dragged toward the nearest oven.
	/// </summary>
	private void ShowHelpingHandOnce(){
		helpingHandCounter = 0.0f;
		if(TutorialController.instance.tutorialRunning) return;
		
		SkyLetter skyLetter = GameController.instance.lettersController.skyLettersInScene.Find(l => !l.dragable.BeingDragged() );
		if(skyLetter != null){
			TutorialController.instance.finger.SetObjectState(true);
			TutorialController.instance.finger.EnableFinger();
			TutorialController.instance.finger.MoveLetterToNearestOvenOnce(skyLetter.transform);
		}
	}
	
	/// <summary>
	/// True as soon as any unanswered letter has a sky letter with the same character in the scene.
	/// </summary>
	private bool IsMissingLettersPressentInTheSky(){
		foreach(QuestionLetter ql in GetUnanswerQuestionLetters()){
			if( GameController.instance.lettersController.skyLettersInScene.Find(s => s.letter == ql.letter) != null ){
				return true;
			}
		}
		return false;
	}


	protected void UpdatePositionWithInScreen_Xaxis(Vector3 leftBoundary, Vector3 rightBoundary){}

	/// <summary>
	/// Unsubscribing on success stops later answer events from recording the word or starting the
	/// coroutine again. Clearing the citizen's indexes lets the next word draw new blanks.
	/// </summary>
	protected void CheckWordSpelled(){
		if(WordSpelled()){
			AddWordToSaveFile();
			StartCoroutine( GoToTransform() );
			UnSubscribeToLetters();
			if(citizen != null)
				citizen.missingLettersInSpellwordIndex = null;
		}
		else if(citizen != null){
			// A partial answer stores the remaining blanks on the citizen, and CreateWord reuses
			// them if this citizen's word is opened again.
			UpdateCitizenMissingLetters();
		}
	}

	/// <summary>
	/// For example, a five-letter word with letters 1 and 3 still unanswered stores [1, 3].
	/// </summary>
	private void UpdateCitizenMissingLetters(){
		if(citizen != null){
			citizen.missingLettersInSpellwordIndex = new List<int>();
			for(int i = 0; i < letters.Count; i++){
				if(!letters[i].answered){
					citizen.missingLettersInSpellwordIndex.Add(i);
				}
			}
		}
	}

	/// <summary>
	/// Returns false before any letters exist, and true for an empty letter list.
	/// </summary>
	public bool WordSpelled(){
		if(letters == null) return false;
		foreach(QuestionLetter l in letters){
			if(!l.answered){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Setting finished first stops Update from moving the word or showing hints during the
	/// sequence.
	/// </summary>
	protected IEnumerator GoToTransform(){
		finished = true;
		
		MainGUI.instance.RememberVisibleGUI();
		MainGUI.instance.HideGUI();
		// Zooms to 80% of the maximum zoom and centres one unit below the word, clamped for that
		// zoom level.
		MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom*0.8f );
		MainCameraControls.instance.LerpCameraToPositionAccesser((Vector2)MainCameraControls.instance.ConstrainPointForZoomLevel(transform.position + new Vector3(0,-1,0),
		                                                                                                                          MainCameraControls.instance.maxZoom*0.8f));

		GameController.instance.PauseGame(true);
		MainCameraControls.instance.lockCamera = true;
		yield return new WaitForSeconds(0.5f);
		if(spellwordType == SpellwordType.noun){
			string localizedName = item.GetLocalizedName();
			localizedName = localizedName.ToLower();
			// For nouns the coroutine waits until the lower-case word's spelling audio has
			// finished.
			yield return AudioController.instance.StartCoroutine( AudioController.instance.SpellwordRoutine(localizedName, letters) );
		}

		Vector3 startPosition = transform.position;
		// Rises above the structure by the offset plus half the word length. A six-letter word
		// ends 3 units higher, while the word rotates 90 degrees about z.
		Vector3 endPosition = new Vector3(parentStructure.position.x, parentStructure.position.y + heightOffsetToStructure + word.Length/2f, transform.position.z);
		RotateObjectFromQuaternion(new Vector3(0,0,90), moveTime/2);
		MoveLinearToPosition(startPosition, endPosition, moveTime/2);
		
		yield return new WaitForSeconds(moveTime/2);
		
		for(int i = 0; i < letters.Count; i++){
			letters[i].ScaleTransformDownAccesser((Vector2)parentStructure.position);
		}
		AudioController.instance.PlaySoundEffectNow("Word goes into Object");

		startPosition = transform.position;
		// Descends to wordSpacing * length / 2 below the structure's position while the letters
		// shrink toward it.
		yield return StartCoroutine(MoveLinearToPositionRoutine(startPosition, parentStructure.position-new Vector3(0, wordSpacing*word.Length/2, 0), moveTime*1.2f));
		

		MainGUI.instance.RevertVisibleGUI();
		
		// ReachedTransform reads item, parentStructure and citizen, so these are cleared only
		// after it runs.
		ReachedTransform();
		
		item = null;
		parentStructure = null;
		citizen = null;
		
		// For verbs the camera stays locked and zoomed in after the sequence.
		if(spellwordType != SpellwordType.verb){
			MainCameraControls.instance.lockCamera = false;
			MainCameraControls.instance.LerpCameraZoomAccesser( MainCameraControls.instance.maxZoom, 0.8f );
		}
		
		spellwordType = SpellwordType.none;
		GameController.instance.PauseGame(false);
		Quit();
	}
	
	protected void ReachedTransform(){
		switch(spellwordType){
		case SpellwordType.noun:
			GameController.instance.itemController.AddNewSkyItem(item, parentStructure, citizen);
			GameController.instance.progressionSystem.AddXpAndParticles(parentStructure.renderer.bounds.center);
			
			break;
		case SpellwordType.verb:
			parentStructure.GetComponent<VerbInteraction>().InitThisVerbInteraction();
			break;
		default:
		case SpellwordType.none:
			Debug.LogWarning(string.Format("Type not added. Type is: {0}", this.spellwordType));
			break;
		}
		
		if(finishedReachtransformCallback != null){
			this.finishedReachtransformCallback();
			this.finishedReachtransformCallback = null;
		}
	}

	/// <summary>
	/// Re-shades every unanswered letter using the state of the word passed in by the event.
	/// Answered letters are left alone.
	/// </summary>
	protected void SpellwordStateChanged(WordContainer word){
		List<QuestionLetter> qLetters = new List<QuestionLetter>(GetUnanswerQuestionLetters());
		for(int i = 0; i < qLetters.Count; i++){
			qLetters[i].SetGreyScale( GameController.instance.wordController.GetLetterVisibilityType(word.wordState) );
		}
	}
	
	/// <summary>
	/// Returns the first blank letter, or null when every letter is answered.
	/// </summary>
	public QuestionLetter GetUnanswerQuestionLetter() {
		return letters.Find(q => !q.answered);
	}

	public List<QuestionLetter> GetUnanswerQuestionLetters(){
		if(letters == null) 
			return null;
		return letters.FindAll(q => !q.answered);
	}

	/// <summary>
	/// Records a failed attempt for this word's noun or verb type.
	/// </summary>
	public void FailedSpelling(){
		switch(spellwordType){
		case SpellwordType.noun:
			GameController.instance.wordController.TriedSpellWord_NOUN(item.itemType, false);
			break;
		case SpellwordType.verb:
			GameController.instance.wordController.TriedSpellWord_VERB(verb.verbType, false);
			break;
		default:
		case SpellwordType.none:
			Debug.LogWarning(string.Format("Type not added. Type is: {0}", spellwordType));
			break;
		}
	}
	

	protected void AddWordToSaveFile(){
		switch(spellwordType){
		case SpellwordType.noun:
			if(item != null){
				GameController.instance.wordController.TriedSpellWord_NOUN(item.itemType, true);
			}
			break;
		case SpellwordType.verb:
			if(verb != null){
				GameController.instance.wordController.TriedSpellWord_VERB(verb.verbType, true);
			}
			break;
			
		default:
		case SpellwordType.none:
			Debug.LogWarning(string.Format("Type not added. Type is: {0}", spellwordType));
			break;
		}
	}
	
	public void Quit(){
		// Removing this handler stops the word controller from calling into this object after it
		// is destroyed.
		GameController.instance.wordController.WordsUpdated -= SpellwordStateChanged;
		
		finished = false;
		GameController.instance.lettersController.RemoveSpellword();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Picks which letters are blank and spawns one QuestionLetter per character. Nouns also play
	/// an audio clip named after the lower-case word.
	/// </summary>
	protected void CreateWord(string word, WordController.wordAdaptationState state){
		AudioController.instance.PlaySoundEffectNow("Open Spellword");
		
		if(spellwordType != SpellwordType.verb){
			AudioController.instance.PlaySoundEffectNow( word.ToLower() );
		}
		
		List<int> missingIndexes = new List<int>();

		// Only characters that are already unlocked are candidates for blanks.
		List<CharType> characters = new List<CharType>( HelperFunctions.ConvertStringToCharTypes(word) );
		
		// collect the letters that are unlocked according to progression system
		for(int i = 0; i < characters.Count; i++){
			if( GameController.instance.letterDatabase.IsCharUnlocked( characters[i] ) ){
				missingIndexes.Add(i);
			}
		}
	
		// get number of letters that are missing
		int count = GameController.instance.wordController.NumberOfLettersToSpell( state );
		
		List<int> requiredIndexes = new List<int>();
		// The number of blanks is clamped between 1 and the number of unlocked letters, then drawn
		// at random without repeats. For example, five letters with unlocked indexes 0, 2 and 4
		// and a count of 2 yields two of those three.
		for(int i = Mathf.Clamp(count, 1, GameController.instance.letterDatabase.LettersOfWordUnlocked( characters )); i > 0; i--){
			int index = Random.Range(0, missingIndexes.Count);
			requiredIndexes.Add( missingIndexes[index] );
			missingIndexes.RemoveAt(index);
		}
		
		letters = new List<QuestionLetter>();
		for(int i = 0; i < word.Length; i++){
			// Centres the row on this object. With 4 letters and a wordSpacing of 1, the offsets
			// are -1.5, -0.5, 0.5 and 1.5.
			GameObject clone = (GameObject)Instantiate(questionLetterPrefab, transform.position + new Vector3(i*wordSpacing-(word.Length/2f-wordSpacing/2f)*wordSpacing,0,0), Quaternion.identity);
			QuestionLetter script = clone.GetComponent<QuestionLetter>();
			script.letterNumericValue = HelperFunctions.CharToAlphabetPosition(word[i].ToString().ToLower()[0]);

			// each letter has to know its state whether to show the question mark or its letter
			if(citizen != null && citizen.missingLettersInSpellwordIndex != null && citizen.missingLettersInSpellwordIndex.Count > 0) {
				script.SetAnswered( citizen.missingLettersInSpellwordIndex.Contains(i)? false: true );
			}
			else{
				script.SetAnswered(requiredIndexes.Contains(i)? false: true );
			}
			
			if(!script.answered){
				// Blank letters are shaded by the word's adaptation state, while given letters
				// show their full outline.
				script.SetGreyScale( GameController.instance.wordController.GetLetterVisibilityType(state) );
			}
			else{
				script.SetGreyScale( Letter.letterOutlineVisibility.full );
			}
			
			script.SetupQuestionLetter();
			clone.transform.parent = transform;
			
			letters.Add(script);
			script.setQuestionLetterAnswer += CheckWordSpelled;
		}

		// Stores the blanks on the citizen right away, so reopening the word before any answer
		// keeps them.
		UpdateCitizenMissingLetters();
	}

	/// <summary>
	/// The type is none before an Init call and after GoToTransform completes.
	/// </summary>
	public enum SpellwordType{
		none,
		noun,
		verb,
	}
}
