using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Holds the xp total, derives the level from it, opens areas as levels are reached and drives the
/// per-area unlock data.
/// </summary>
public class ProgressionSystem : Serializer 
{
	public GameObject xpParticlePrefab;

	public bool lockedToFirstArea;
	public int maxLevelForLiteVersion;

	protected bool hasBeenSetup = false;
	
	public List<LevelBlocker> levelBlockers = new List<LevelBlocker>();
	public List<AreaData> areaData = new List<AreaData>();
	public Progress_Mayor progressMayor;
	
	public Globals.AreaLevel areaLevel = Globals.AreaLevel.area0;
	/**
	 * Update Delegates
	 */
	public Action<float> xpChangedEvent;
	public Action<int> levelChangedEvent;
	public Action<Globals.AreaLevel> unlockedNewAreaEvent;
	public GameObject levelUpPrefab;

	public bool pauseXp = false;
	float _xp = 0.0f;
	private void Start()
	{
		SetupProgressionSystem();
	}

	#region Setup

	public void SetupProgressionSystem()
	{
		if(!hasBeenSetup)
		{
			hasBeenSetup = true;
		}
	}

	/// <summary>
	/// Each call adds another CheckLevelChanged handler, so pair it with UnSubscribeToEvents.
	/// </summary>
	public void SubscribeToEvents() 
	{
		// Events
		levelChangedEvent += CheckLevelChanged;
	}

	public void UnSubscribeToEvents()
	{
		// Events
		levelChangedEvent -= CheckLevelChanged;
	}
	
	#endregion



	public override void Save()
	{
		// Only areaData is written to the config file. Xp is not part of it.
		SaveConfigFile(SerializeObjectList(areaData));
	}

	public override void Load ()
	{
	}

	protected StructureDatabase structureDatabase
	{
		get
		{
			return GameController.instance.structureDatabase;
		}
	}
	
	protected CitizenDatabase citizenDatabase
	{
		get
		{
			return GameController.instance.citizenDatabase;
		}
	}
	
	public AreaData getCurrentAreaData
	{
		get
		{
			return areaData.Find(a => a.areaLevel == areaLevel);
		}
	}

	public AreaData getNextAreaData
	{
		get
		{
			// The next and previous areas are found by enum value ±1, so area enum values must be
			// consecutive.
			return areaData.Find(a => (int)a.areaLevel == (int)areaLevel + 1);
		}
	}

	public AreaData getPreviousAreaData
	{
		get
		{
			return areaData.Find(a => (int)a.areaLevel == (int)areaLevel - 1);
		}
	}
	public AreaData GetAreaData(Globals.AreaLevel areaLevel) {
		return areaData.Find(a => a.areaLevel == areaLevel);
	} 

	public StructureData unlockedStructure { get; set; }

	/// <summary>
	/// Unlocks in the current area run with their level-up effects. After that, at most one new
	/// area opens per level change.
	/// </summary>
	protected void CheckLevelChanged(int level)
	{
		CheckAreaUnlocks(level, true);
		if(IsLevelEnoughForNextArea(level))
		{
			OpenNextArea();
		}
	}

	private bool IsLevelEnoughForNextArea(int level) {
		if(getNextAreaData != null && getNextAreaData.levelToUnlockArea <= level) {
			return true;
		}
		return false;
	}

	private void OpenNextArea() {
		// areaLevel is advanced first so the grid, event handlers and camera all see the new area.
		// Camera bounds are computed after the level size.
		areaLevel = (Globals.AreaLevel)((int)areaLevel + 1);
		TheGrid.instance.UnlockNextArea();
		if(unlockedNewAreaEvent!=null) {
			unlockedNewAreaEvent(areaLevel);
		}
		MainCameraControls.instance.SetLevelSize();
		
		MainCameraControls.instance.CalculateCameraTransformBounds();
		AreaTeaser(areaLevel);
	}

	public void CheckInitialStartConditions() {
		CheckAreaUnlocks(GetLevel(), false);
	}

	public void CheckAreaUnlocks(int level, bool b) {
		AreaData area = areaData.Find(a => a.areaLevel == areaLevel);
		if(area!=null) {
			area.CheckUnlockData(level, b);
		}
	}

	public void AreaTeaser(Globals.AreaLevel areaLevel) {
		// The teaser only plays when the level equals the area's unlock level exactly. Any other
		// level just logs a warning.
		if(areaData.Find(a => a.areaLevel == areaLevel).levelToUnlockArea == GetLevel()) {
			// Analytics are skipped in the editor and for online spectators.
			if (Application.platform != RuntimePlatform.OSXEditor && 
				Application.platform != RuntimePlatform.WindowsEditor && !GameController.instance.isOnlineSpectator) {
				Mixpanel.SendEvent("UnlockArea", new Dictionary<string, object>() { { "area", areaLevel.ToString() }, {"IsLite", GameController.isLiteVersion} } );

			}
			MainCameraControls.instance.cameraPanning.MoveCameraCurvedToPositionsAccesser(areaLevel);
		} else {
			Debug.LogWarning("Some thing went wrong when trying to tease area " + areaData.Find(a => a.areaLevel == areaLevel)
			                 + ". Area should be teased at level " + areaData.Find(a => a.areaLevel == areaLevel).levelToUnlockArea + ", " +
			                 "current level is " + GetLevel());
		}
	}

	/// <summary>
	/// Scans from the end, so areaData must be ordered by ascending levelToUnlockArea. With unlocks
	/// 0, 5 and 12, level 7 gives the area at index 1; below every unlock it gives area0.
	/// </summary>
	public Globals.AreaLevel AreaAtLevel(int level) {
		for(int i=areaData.Count-1; i>=0; i--) {
			if(areaData[i].levelToUnlockArea <= level) {
				return areaData[i].areaLevel;
			}
		}
		return Globals.AreaLevel.area0;
	}

	public bool EnoughLevelForAreaLevel(Globals.AreaLevel areaLevel) {
		AreaData area = areaData.Find(a => a.areaLevel == areaLevel);
		// An area that is not in areaData counts as not reached.
		return area != null && area.levelToUnlockArea <= GetLevel() ? true : false;
	}

	public bool EnoughLevelForCurrentAreaLevel () {
		// Despite the name, this checks the area after the current one.
		return EnoughLevelForAreaLevel(areaLevel + 1);
	}

	/// <summary>
	/// Sets _xp directly, bypassing pauseXp and the lite cap. All unlock flags are restored with
	/// doLevel false, so no level-up effects replay.
	/// </summary>
	public void SetUpFromSaveFile(float savefileXP)
	{
		Debug.Log("Setup xp from save file " + savefileXP);
		_xp = savefileXP;
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				if(l.levelToUnlock <= GetLevel()) {
					l.SetData(true, false);
				} else {
					l.SetData(false, false);
				}
				CheckLevelupData<LevelupDecorData>(l.levelDecor);
				CheckLevelupData<LevelupCitizenData>(l.levelCitizen);
				CheckLevelupData<LevelupLetterData>(l.levelLetters);
				CheckLevelupData<LevelupWordData>(l.levelWords);
				CheckLevelupData<LevelupRoadData>(l.levelRoad);
			}
		}

		// Opens areas one at a time until the level no longer reaches the next one. For each area
		// passed beyond its exact unlock level, AreaTeaser only logs a warning.
		while(IsLevelEnoughForNextArea(GetLevel())) {
			OpenNextArea();
		}

		// Goes through the setter, but the level does not change here, so OnLevelUp does not fire.
		xp = _xp;

		if(xpChangedEvent != null)
		{
			xpChangedEvent(_xp);
		}
	}

	private void CheckLevelupData<T>(List<T> dataToCheck) where T : LevelupData 
	{
		foreach(var item in dataToCheck) {
			if(item.levelToUnlock <= GetLevel()) {
				item.SetData(true, false);
			} else {
				item.SetData(false, false);
			}
		}
	}

	public float xp
	{
		get { 
			return _xp;
		} 
		
		// While pauseXp is set, every change is dropped and no event fires.
		set { 
			if(!pauseXp) {
				int level = GetLevel();
				// In the lite version xp freezes once the level reaches maxLevelForLiteVersion,
				// yet xpChangedEvent still fires.
				if(!GameController.isLiteVersion || (level < maxLevelForLiteVersion)) {
					_xp = value;
				}
				
				if(xpChangedEvent != null)
				{
					xpChangedEvent(_xp);
				}
				// The level is sampled before the assignment. A jump of several levels fires
				// OnLevelUp once, and a drop fires nothing.
				if(level < GetLevel()) {

					
					OnLevelUp();
				}
			}
		}
	}

	private void OnLevelUp()
	{ 
		// The game state is saved before level listeners run.
		GameController.instance.stateController.SaveGameState(true);
		if(levelChangedEvent != null)
		{
			levelChangedEvent(GetLevel());
		}
	}

	public void SetXp(float xp)
	{
		this.xp = xp;
	}
	
	public void SetXp(int xp)
	{
		this.xp = xp;
	}
	
	public void AddXp(float xp)
	{
		this.xp += xp;
	}
	
	public void AddXp(int xp)
	{
		AddXp((float) xp);
	}
	
	public void RemoveXp(float xp)
	{
		this.xp -= xp;
	}
	
	public void RemoveXp(int xp)
	{
		this.xp -= xp;
	}

	public int xpPerLevel
	{
		get
		{
			return XpPerLevelForArea(getCurrentAreaData.areaLevel);
		} 
	}

	/// <summary>
	/// Every listed area costs 2 xp per level; any other value costs 1.
	/// </summary>
	private int XpPerLevelForArea(Globals.AreaLevel area)
	{
		switch(area)
		{
		case Globals.AreaLevel.area2:
			return 2;
		case Globals.AreaLevel.area3:
			return 2;
		case Globals.AreaLevel.area4:
			return 2;
		case Globals.AreaLevel.area1:
			return 2;
		case Globals.AreaLevel.area0:
			return 2;
		default:
			return 1;
		}
	}

	public int GetLevel() {
		return GetLevel(xp);
	}

	/// <summary>
	/// Each whole xp point adds 1/xpPerLevel for the area the running level has reached, and
	/// fractional xp is ignored. The +0.05 absorbs float drift before flooring. At 2 xp per level,
	/// xp 5 gives 2.5, so level 2. The cost is linear in xp.
	/// </summary>
	public int GetLevel(float xp) {
		float level = 0;
		for(int i=0; i<(int)xp; i++) {
			int xpPerLevel = XpPerLevelForArea(AreaAtLevel((int)level));
			level += 1.0f / xpPerLevel;
		}
		return Mathf.FloorToInt(level + 0.05f);
	}

	/// <summary>
	/// The inverse of GetLevel: with 2 per level, level 3 needs 6 xp, and GetLevel(6) returns 3.
	/// </summary>
	public int XpRequiredToReachLevel(int level) {
		float xp = 0;
		for(int i=0; i<level; i++) {
			xp += XpPerLevelForArea(AreaAtLevel(i));
		}
		return (int)xp;
	}

	#region XP and particle

	public void AddXpAndParticles(Vector3 particleStartWorldPos)
	{
		AddXpAndParticles (particleStartWorldPos, null);
	}

	public void AddXpAndParticles(Vector3 particleStartWorldPos, Action callback)
	{

		// The default callback adds one xp through the setter. A custom callback replaces it, so
		// no xp is added unless the callback does so.
		StartCoroutine(XpAndParticles(particleStartWorldPos,
		                              callback == null ? 
		              new Action(()=>{ xp++; }) :
		              callback));
	}

	/// <summary>
	/// Yields only once. The xp is granted later, when the particle calls the callback.
	/// </summary>
	IEnumerator XpAndParticles(Vector3 position, Action callback)
	{
		GameObject go  = Instantiate (xpParticlePrefab, 
		                              HelperFunctions.WorldPositionFromCameraToCamera (position, Camera.main, GUICamera.instance.camera),
		                              Quaternion.identity) as GameObject;

		go.GetComponent<XpParticles>().InitiateXpParticle(callback);

		yield return null;
	}



	#endregion

	#region LevelRequired

	/// <summary>
	/// Returns the first match in areaData order, or -1 when the structure is not listed. The
	/// sibling lookups below follow the same rule.
	/// </summary>
	public int LevelRequiredToOpenBuilding(StructureDatabase.StructureType structure) {
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				if(l.structureType == structure) {
					return l.levelToUnlock;
				}
			}
		}

		return -1;
	}

	public int LevelRequiredToOpenChar(CharType c) {
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				foreach(LevelupLetterData letter in l.levelLetters) {
					if(letter.charType == c) {
						return letter.levelToUnlock;
					}
				}
			}
		}

		return -1;
	}

	public int LevelRequiredToOpenItem(ItemDatabase.Noun item) {
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				foreach(LevelupWordData word in l.levelWords) {
					if(word.itemType == item) {
						return word.levelToUnlock;
					}
				}
			}
		}

		return -1;
	}

	public int LevelRequiredToOpenCitizen(CitizenDatabase.CitizenType citizen) {
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				foreach(LevelupCitizenData cit in l.levelCitizen) {
					if(cit.citizenType == citizen) {
						return cit.levelToUnlock;
					}
				}
			}
		}

		return -1;
	}

	public int LevelRequiredToOpenDecor(DecorDatabase.DecorType decor) {
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				foreach(LevelupDecorData dec in l.levelDecor) {
					if(dec.decorType == decor) {
						return dec.levelToUnlock;
					}
				}
			}
		}

		return -1;
	}

	public int LevelRequiredToOpenRoad(RoadDatabase.RoadType road) {
		foreach(AreaData a in areaData) {
			foreach(LevelupBuildingData l in a.levelUpBuildingData) {
				foreach(LevelupRoadData ro in l.levelRoad) {
					if(ro.roadType == road) {
						return ro.levelToUnlock;
					}
				}
			}
		}

		return -1;
	}
	#endregion

	#region LevelupData
	
	public LevelupBuildingData GetPreviousLevelupBuildingData()
	{
		// Falls back to the previous area when nothing in the current area is unlocked yet.
		LevelupBuildingData lbd = getCurrentAreaData.GetLastLevelupBuildingData();
		if(lbd == null && getPreviousAreaData != null) {
			lbd = getPreviousAreaData.GetLastLevelupBuildingData();
		}
		return lbd;
	}
	
	public LevelupBuildingData GetNextLevelupBuildingData()
	{
		// Falls back to the next area when the current one has nothing left above the current
		// level.
		LevelupBuildingData lbd = getCurrentAreaData.GetNextLevelupBuildingData();
		if(lbd == null && getNextAreaData != null) {
			lbd = getNextAreaData.GetNextLevelupBuildingData();
		}
		return lbd;
	}

	#endregion
	
	void js()
	{
		xp = xp + 1;
	}
}

public class ProgressionsSystem : MonoBehaviour {

}

[System.Serializable]
public class AreaData {
	public Globals.AreaLevel areaLevel;
	public int levelToUnlockArea;
	public List<LevelupBuildingData> levelUpBuildingData;

	/// <summary>
	/// Only the first building entry that is not fully unlocked is checked. Later entries wait
	/// until it completes.
	/// </summary>
	public void CheckUnlockData(int level, bool doLevelup) {
		if(IsMoreDataToUnlock()) {
			for(int i = 0; i < levelUpBuildingData.Count; i++) {
				if(!levelUpBuildingData[i].IsEverythingUnlocked()) {
					levelUpBuildingData[i].CheckUnlocks(level, doLevelup);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the entry with the highest levelToUnlock that is not above the current level, or
	/// null.
	/// </summary>
	public LevelupBuildingData GetLastLevelupBuildingData() {
		LevelupBuildingData lbd = null;
		for(int i = 0; i < levelUpBuildingData.Count; i++) {
			if(levelUpBuildingData[i].levelToUnlock <= GameController.instance.progressionSystem.GetLevel()) {
				if(lbd == null || levelUpBuildingData[i].levelToUnlock > lbd.levelToUnlock) {
					lbd = levelUpBuildingData[i];
				} 
			} 
		} 
		return lbd;
	}

	/// <summary>
	/// Returns the first entry above the current level in list order, so entries must be sorted by
	/// levelToUnlock.
	/// </summary>
	public LevelupBuildingData GetNextLevelupBuildingData() {
		for(int i = 0; i < levelUpBuildingData.Count; i++) {
			if(levelUpBuildingData[i].levelToUnlock > GameController.instance.progressionSystem.GetLevel()) {
				return levelUpBuildingData[i];
			}
		}
		return null;
	}

	public bool IsAreaOpen() {
		if(levelToUnlockArea <= GameController.instance.progressionSystem.GetLevel()) {
			return true;
		} else {
			return false;
		}
	}

	public bool IsMoreDataToUnlock() {
		foreach(LevelupBuildingData o in levelUpBuildingData) {
			if (!o.IsEverythingUnlocked()) {
				return true;
			}
		}
		return false;
	}
}

[System.Serializable]
public abstract class LevelupData {
	public int levelToUnlock;

	public bool _hasBeenUnlocked;
	#region Virtual and abstract
	public abstract void DoLevelUp();
	#endregion
	/// <summary>
	/// Inclusive: an entry unlocks at exactly levelToUnlock.
	/// </summary>
	public bool UnLocked(int level) {
		return level >= levelToUnlock ? true : false;
	}

	public bool hasBeenUnlocked {
		get {
			return _hasBeenUnlocked;
		}
		set {
			_hasBeenUnlocked = value;
		}
	}
	/// <summary>
	/// doLevel true also runs DoLevelUp's visible effects. Restoring from a save passes false.
	/// </summary>
	public virtual void SetData(bool b, bool doLevel) {
		hasBeenUnlocked = b;
		if(doLevel)
			DoLevelUp();
	}
}

[System.Serializable]
public class LevelupBuildingData : LevelupData {
	public StructureDatabase.StructureType structureType = StructureDatabase.StructureType.none;
	public List<LevelupLetterData> levelLetters;
	public List<LevelupWordData> levelWords;
	public List<LevelupCitizenData> levelCitizen;
	public List<LevelupDecorData> levelDecor;
	
	public List<LevelupRoadData> levelRoad;

	public LevelupBuildingData() {
		levelLetters = new List<LevelupLetterData>();
		levelWords = new List<LevelupWordData>();
		levelCitizen = new List<LevelupCitizenData>();
		levelDecor = new List<LevelupDecorData>();
		levelRoad = new List<LevelupRoadData>();
	}

	/// <summary>
	/// The building's own flag must be set as well as every item list.
	/// </summary>
	public bool IsEverythingUnlocked() {
		if (!IsListFullyUnlocked<LevelupLetterData>(levelLetters) || !IsListFullyUnlocked<LevelupWordData>(levelWords) || !IsListFullyUnlocked<LevelupCitizenData>(levelCitizen)
		    || !IsListFullyUnlocked<LevelupDecorData>(levelDecor) || !IsListFullyUnlocked<LevelupRoadData>(levelRoad) || !hasBeenUnlocked) {
			return false;
		}
		return true;
	}

	public override void SetData(bool unlocked, bool doLevel) {
		base.SetData(unlocked, doLevel);
		// The structure database state follows the flag both ways, locking as well as unlocking.
		GameController.instance.structureDatabase.SetDatabaseObjectState(GameController.instance.structureDatabase.GetStructure(structureType), unlocked);
	}

	public void CheckUnlocks(int level, bool doLevelUp) {
		CheckListForUnlocks<LevelupLetterData>(levelLetters, level, doLevelUp);
		CheckListForUnlocks<LevelupWordData>(levelWords, level, doLevelUp);
		CheckListForUnlocks<LevelupCitizenData>(levelCitizen, level, doLevelUp);
		CheckListForUnlocks<LevelupDecorData>(levelDecor, level, doLevelUp);
		CheckListForUnlocks<LevelupRoadData>(levelRoad, level, doLevelUp);

		// The building itself is checked only after its item lists.
		if(hasBeenUnlocked == false && UnLocked(level) ) {
			SetData(true, doLevelUp);
			GameController.instance.progressionSystem.unlockedStructure = GameController.instance.structureDatabase.GetStructure(structureType);
		}
		//Unlock new items:::
		MainGUI.instance.CheckUnlockObjects();
	}

	protected void CheckListForUnlocks<T>(List<T> list, int level, bool doLevelup) where T : LevelupData {
		for(int i = 0; i < list.Count; i++) {
			if(!list[i].hasBeenUnlocked) {
				if(list[i].UnLocked(level)) {
					list[i].SetData(true, doLevelup);
				}
			}
		}
	}

	protected bool IsListFullyUnlocked<T>(List<T> list) where T : LevelupData {
		for(int i = 0; i < list.Count; i++) {
			if(!list[i].hasBeenUnlocked) {
				return false;
			}
		}
		return true;
	}
	#region Abstract methods
	public override void DoLevelUp() {
		GameController.instance.interaction.SetBuildMode(true);

		MainGUI.instance.unlockGUI.ActivateUnlockedBuilding(GameController.instance.structureDatabase.GetStructure(structureType).sprite);
	}
	#endregion
}

[System.Serializable]
public class LevelupLetterData : LevelupData {
	public CharType charType;

	public override void SetData(bool unlocked, bool doLevel) {
		base.SetData(unlocked, doLevel);
		GameController.instance.letterDatabase.SetDatabaseObjectState(GameController.instance.letterDatabase.GetLetterDataFromType(charType), unlocked);

	}

	#region Abstract methods
	public override void DoLevelUp() {
		// spawn new letter :D
		Vector2 pos = (Vector2)HelperFunctions.WorldPositionFromCameraToCamera(GameController.instance.ovenController.OvenFromArea(GameController.instance.progressionSystem.areaLevel).transform.position, MainCameraControls.instance.camera, GUICamera.instance.camera);
	
		LetterData ld = GameController.instance.letterDatabase.GetLetterDataFromType(charType);
		if(ld != null) {
			UnlockObject uo = new UnlockObject(ld.sprite, pos, UnlockGUI.UnlockGUIState.lettersActive, ld.getCharAlphabeticSoundString);
		
			MainGUI.instance.AddUnlockObjectToUnlock(uo);
		}
	}
	#endregion
}
