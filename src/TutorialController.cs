using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class TutorialController : MonoBehaviour
{
	protected TutorialStep _tutorialStep;
	public Action tutorialFinishedEvent;
	private float xpPerTutorialDecor;
	public List<DecorSpawner> treeSpawns;
	public Tutorial_Finger finger;
	[HideInInspector] public bool tutorialRunning = false;
	
	protected static TutorialController _instance;
	
	protected List<Decor> decors;

	protected enum TutorialStep
	{
		waitForStep,
		moveStep
	}		
		
	private ProgressionSystem progressionSystem
	{
		get
		{
			return GameController.instance.progressionSystem;
		}
	}
		
	protected Oven _oven
	{
		get
		{
			return GameController.instance.ovenController.OvenFromArea(Globals.AreaLevel.area0);
		}
	}
	
	// ################# STATIC ####################
	public static TutorialController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TutorialController)) as TutorialController;
				if (_instance == null)
				{
					GameObject instanceObject = Instantiate(Resources.Load("Controllers/TutorialController", typeof(GameObject))) as GameObject;
					_instance = instanceObject.GetComponent<TutorialController>();
					_instance.Init();
				}
			}			
			return _instance;
		}
	}
	
	protected void Init()
	{
		DeactivateObjects();
	}
	
	
	void Start() 
	{
	}

	public void SetupTutorialState()
	{
		tutorialRunning = true;
		xpPerTutorialDecor = (float)(progressionSystem.getCurrentAreaData.GetNextLevelupBuildingData().levelToUnlock * progressionSystem.xpPerLevel) / (float)treeSpawns.Count;
		GameController.instance.lettersController.currentAllowedLettersInScene = 1;
		_oven.StopLetterProduction();
		DeactivateObjects();
		SetSpawnerObjectState(treeSpawns, false);
		finger.SetObjectState(false);
		
		MainGUI.instance.HideGUI();
	}
	
	protected void DeactivateObjects()
	{
		SetSpawnerObjectState(treeSpawns, false);
		finger.SetObjectState(false);
	}		
	
	protected void SetSpawnerObjectState<T>(List<T> spawns, bool state) where T: SpawnerObject
	{
		for (int i = 0; i < spawns.Count; i++)
		{
			if (spawns[i] != null)
				spawns[i].SetObjectState(state);
		}
	}
	
	protected void MoveStep()
	{
		_tutorialStep = TutorialController.TutorialStep.moveStep;
	}
	
	protected IEnumerator WaitRoutine()
	{
		while (_tutorialStep == TutorialStep.waitForStep)
		{
			yield return null;
		}
	
		_tutorialStep = TutorialStep.waitForStep;
	}
	
	public void StartFirstStep()
	{
		StartCoroutine(FirstStep());
	}
	
	protected IEnumerator FirstStep()
	{
		GameController.instance.lettersController.currentAllowedLettersInScene = 1;
		_tutorialStep = TutorialStep.waitForStep;
		_oven.ProduceLettersAccesser(delegate() {
			MoveStep();
		});				
		yield return StartCoroutine(WaitRoutine());		
		yield return new WaitForSeconds(0.5f);
		
		AudioController.instance.PlaySoundEffectNow("Item Growing (Tree pops up)");
		Decor decor = treeSpawns[0].SpawnObject().GetComponent<Decor>();		
		treeSpawns.RemoveAt(0);
		decor.EaseInAccesser(delegate() {
			MoveStep();
		});				
		decor.collider2D.enabled = false;		
		
		
		//@scenario.
		//We wanted to avoid using lerp of the camera. Once the data have been generated it will become an easier task
		//to do. Until then let the camera easing complete the job.		
		yield return StartCoroutine(WaitRoutine());		
		MainCameraControls.instance.LerpCameraToPositionAccesser(decor.transform.position, false, 0.5f, delegate() {
			MoveStep();
		});						
		yield return StartCoroutine(WaitRoutine());				
		
		decor.collider2D.enabled = true;		
		decor.highlightableObject.FlashingOn(Color.white, Color.clear, 1f);
		
		finger.EnableFinger();
		finger.SetObjectState(true);
		finger.SetPosition(decor.transform.position + new Vector3(0, 1, 0));
		finger.SetFingerActive();
		GameController.instance.lettersController.createSpellwordCallback = delegate() {
			MoveStep();
		};
		
		
		yield return StartCoroutine(WaitRoutine());
		decor.collider2D.enabled = false;
			decor.highlightableObject.FlashingOff();
		finger.MoveLetterToSpellword(GameController.instance.lettersController.skyLettersInScene[0].transform);
		GameController.instance.lettersController.spellword.finishedReachtransformCallback = delegate() {
			MoveStep();
		};			
		
		GameController.instance.ovenController.OvenFromArea(Globals.AreaLevel.area0).StopLetterProduction();
		
		yield return StartCoroutine(WaitRoutine());			
		
		Destroy(decor.verbInteraction_decor.toolObject.exitButton.gameObject);										
		finger.EnableFinger();
		finger.SetScale(0.4f);
		finger.ShowSawTree(decor.verbInteraction_decor.toolObject.transform);
		decor.verbInteraction_decor.didVerbInteractionCallback = delegate() {
			MoveStep();		
		};
		yield return StartCoroutine(WaitRoutine());				
		
		StartSecondStep();		
		
		yield return null;
	}		
	
	public void StartFourthStep()
	{
		StartCoroutine(FourthStep());
	}	
	
	protected IEnumerator FourthStep()
	{
		GameController.instance.lettersController.InforceSkyLetterCharLock(CharType.char0);
		
		progressionSystem.levelChangedEvent += IsUnlockBirdAndB;
		
		yield return StartCoroutine(WaitRoutine());		
		
		GameController.instance.progressionSystem.pauseXp = true;
		
		//tmp hack for fixing the bug that a bird actually
		//spawns when two birds are already spawned
		Citizen citizen = GameController.instance.citizenController.GetRandomCitizen();
		while(citizen.wantsItemType != ItemDatabase.Noun.none)
		{
			yield return null;
		}
		
		finger.SuspendFingerRoutine();
		finger.DisableFinger();		
		
		GameController.instance.citizenController.PauseNeedSystem(true);
		
		//should be enough time for characters to choose correct letters
		yield return new WaitForSeconds(5);
		
		//@tmp bug fix for the fact that to long time could be selecting letters
		while (GameController.instance.lettersController.spellword != null)
		{
			yield return null;
		}
		citizen.wantsItemType = ItemDatabase.Noun.bird;		
		GameController.instance.citizenController.PauseNeedSystem(false);
		GameController.instance.progressionSystem.pauseXp = false;
		
		//#################### FORCE LETTER 1 ####################
		//@scenario
		//bird spawns: player can only collect a B letter
		
		while (GameController.instance.lettersController.spellword == null)
		{
			yield return null;
		}
		

		
		while (GameController.instance.lettersController.skyLettersInScene.Count == 0)
		{
			yield return null;
		}
		
		GameController.instance.lettersController.InforceSkyLetterCharLock(CharType.char1);
		//@scenario
		//player wants to create a letter O, because bird
		//oven spit out numbers for awhile until an O comes
		while (GameController.instance.lettersController.skyLettersInScene.Find(delegate(SkyLetter l) {return l.letterNumericValue == 1;}) == null)
		{
			finger.EnableFinger();	
			finger.SetScale(1.0f);
			finger.MoveLetterToOven(GameController.instance.lettersController.skyLettersInScene.Find(delegate(SkyLetter l) {return l.letterNumericValue == 0;}).transform);
			Oven oven = GameController.instance.ovenController.GetOvens().Find(delegate(Oven o) {return o.areaLevelOven == Globals.AreaLevel.area0;});
			oven.recieveLetterCallback += MoveStep;
			yield return StartCoroutine(WaitRoutine());
			oven.recieveLetterCallback -= MoveStep;
			finger.DisableFinger();
			finger.SetObjectState(false);			
			
			while (GameController.instance.lettersController.skyLettersInScene.Count == 0)
			{
				yield return null;			
			}
		}
		
		while (GameController.instance.lettersController.spellword == null)
		{
			yield return null;
		}
		

		
		GameController.instance.lettersController.spellword.finishedReachtransformCallback = delegate() {
			MoveStep();		
		};

		
		yield return StartCoroutine(WaitRoutine());
		
		GameController.instance.citizenController.PauseNeedSystem(true);
		progressionSystem.pauseXp = true;
		citizen.ReceiveItemEvent += MoveStep;		
		
		yield return StartCoroutine(WaitRoutine());
		
		citizen.ReceiveItemEvent -= MoveStep;					
		progressionSystem.pauseXp = false;
		
		CoinController.instance.SpawnCoins(new Vector3(MainCameraControls.instance.transform.position.x,MainCameraControls.instance.transform.position.y,0), 10);
		MainGUI.instance.shopGUI.ShowGUIObject();
		MainGUI.instance.shopButton.ShowGUIObject();
		
		finger.MoveToGUISpace();
		finger.SetObjectState(true);
		finger.EnableFinger();
		finger.SetPosition(MainGUI.instance.shopButton.transform.position);
		finger.SetFingerActive();
		MainGUI.instance.shopButton.clickable.interAct += this.ClickableMoveStep;
		
		yield return StartCoroutine(WaitRoutine());
		
		MainGUI.instance.shopButton.clickable.interAct -= this.ClickableMoveStep;
		finger.DisableFinger();
		finger.SetObjectState(false);
		Interactable.SetAllowedNone();
		Interactable.AddAllowed(Interactable.Position.UpperGUI);		
		
		while (!MainGUI.instance.shopGUI.shoppingBag.IsOpen())
		{
			yield return null;
		}	
		
		//wait two seconds till we activate building
		yield return new WaitForSeconds(2);
		
		while (MainGUI.instance.shopGUI.shoppingBag.IsOpen())
		{
			int menuIndex = Convert.ToInt32(MenuCamera.instance.transform.position.x / ShopController.instance.menuItemWidth);
			if (ShopController.instance.selectedMenu.Count > menuIndex 
				&& CoinController.instance.coins >= ShopController.instance.selectedMenu[menuIndex].GetPrice()
				&& ShopController.instance.selectedMenu[menuIndex].IsLocked() == false)
			{
				finger.SetObjectState(true);
				finger.EnableFinger();
				finger.SetPosition(MainGUI.instance.shopGUI.transform.position);
				finger.SetFingerActive();
			}
			else 
			{
				finger.DisableFinger();
				finger.SetObjectState(false);
			}
			yield return null;
		}			

		finger.DisableFinger();
		finger.SetObjectState(false);
		
		finger.MoveToGameSpace();		
		
		//@scenario
		//player chooses to build house
		while (GameController.instance.interaction.IsBuildMode())
		{
			yield return null;
		}
		
		Decor tree = GameController.instance.decorController.decorInScene.Find(delegate(Decor d) {
			return d.state == Structure.StructureState.StructureConstruction;
		});		
		
		tree.hourGlass.TimerEvent += this.BuildingTimerFinished;
	
        yield return StartCoroutine(WaitRoutine());		
		tree.hourGlass.TimerEvent -= this.BuildingTimerFinished;
		
		finger.EnableFinger();
		finger.SetObjectState(true);
		finger.SetScale(1.0f);
		finger.SetPosition(tree.transform.position+new Vector3(0,0.4f,0));
		finger.SetFingerActive();	
		
		while (tree.state != Structure.StructureState.StructureNormal)
		{
			yield return null;
		}
		finger.DisableFinger();
		finger.SetObjectState(false);	

		#if UNITY_IPHONE || UNITY_ANDROID
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && GameController.instance.isOnlineSpectator == false)
		{
			string eventName = "CompletedTutorial";
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("IsLite", GameController.isLiteVersion);
			Mixpanel.SendEvent(eventName, dict);		
		}
		#endif


		yield return new WaitForSeconds(1);	
		MainCameraControls.instance.LerpCameraToPositionAccesser((Vector2)GameController.instance.citySignController.inGameSign.transform.position + new Vector2(0,0), false);
		GameController.instance.citySignController.inGameSign.gameObject.SetActive(true);	
		
		finger.SetObjectState(true);
		finger.EnableFinger();
		finger.SetPosition(GameController.instance.citySignController.inGameSign.transform.position);
		finger.SetFingerActive();			
		
		GameController.instance.citySignController.inGameSign.clickable.interAct += this.ClickableMoveStep;
		
		yield return StartCoroutine(WaitRoutine());				
		
		GameController.instance.citySignController.inGameSign.clickable.interAct -= this.ClickableMoveStep;
		
		finger.DisableFinger();
		finger.SetObjectState(false);
		
		GameController.instance.lettersController.currentAllowedLettersInScene = 3;
		
		GameController.instance.lettersController.FreeCharLock();
	
		GameController.instance.citizenController.PauseNeedSystem(false);
		
		MainGUI.instance.ShowGUI();
		Interactable.SetAllowedAll();
		yield return null;
		if (tutorialFinishedEvent != null)
		{
			tutorialFinishedEvent();
			tutorialFinishedEvent = null;
		}
		tutorialRunning = false;
		yield return null;
	}
	
	private void ClickableMoveStep(MouseTouchState mouseTouchState, ref bool used)
	{
		MoveStep();
		used = true;
	}
		
	private int levelRequiredToB
	{
		get 
		{
			return progressionSystem.LevelRequiredToOpenChar(CharType.char1);
		}
	}
	
	private int levelRequiredToBird
	{
		get
		{
			return progressionSystem.LevelRequiredToOpenItem(ItemDatabase.Noun.bird);
		}
	}
	
	protected void IsUnlockBirdAndB(int level)
	{
		if (level == Mathf.Max(levelRequiredToB, levelRequiredToBird))
		{
			MoveStep();
			progressionSystem.levelChangedEvent -= IsUnlockBirdAndB;
		}
	}	
	
	public void StartSecondStep()
	{
		StartCoroutine(SecondStep());
	}
		
	protected IEnumerator SecondStep()
	{
		MainGUI.instance.buildMeter.ShowGUIObject();
		GameController.instance.progressionSystem.AddXp(xpPerTutorialDecor);
		
		GameController.instance.lettersController.currentAllowedLettersInScene = 1;
		GameController.instance.ovenController.OvenFromArea(Globals.AreaLevel.area0).ProduceLettersAccesser();
		
		yield return new WaitForSeconds(1);
		
		yield return StartCoroutine(SpawnDecor(treeSpawns));
		treeSpawns.Clear();
		
		
		//while there still are trees to be touched
		//we probably need to be able to detect that user doesnt
		//understand that he is suppose to touch the tree
		//we will use the spellword for that at first
		float lastTimeUserPressedATree = Time.time;
		while (decors.Count > 0)
		{
			if (GameController.instance.lettersController.spellword != null
				|| decors.Find(delegate(Decor d) {
					return d != null && d.verbInteraction_decor.toolObject.isActive;
					}) != null)
			{
				lastTimeUserPressedATree = Time.time;
			}
			if (Time.time - lastTimeUserPressedATree > (10 / decors.Count))
			{
				finger.EnableFinger();
				finger.SetObjectState(true);
				finger.SetScale(1.0f);
				finger.SetPosition(decors[0].transform.position + new Vector3(0, 1, 0));
				finger.SetFingerActive();
			}
			else
			{
				finger.DisableFinger();
				finger.SetObjectState(false);
			}
			yield return null;
		}	
				
		StartThirdStep();
		yield return null;
	}
	
	protected IEnumerator SpawnDecor(List<DecorSpawner> d_objects)
	{
		decors = new List<Decor>();
		
		for (int i = 0; i < d_objects.Count; i++)
		{
			AudioController.instance.PlaySoundEffectNow("Item Growing (Tree pops up)");
			decors.Add(d_objects[i].SpawnObject().GetComponent<Decor>());
			decors[i].EaseInAccesser();
			
			Destroy(decors[i].verbInteraction_decor.toolObject.exitButton.gameObject);
			decors[i].verbInteraction_decor.didVerbInteractionCallback = CheckDecor;
			
			yield return new WaitForSeconds(0.15f);
		}
		
		yield return null;
	}
	
	protected void CheckDecor()
	{
		int numberOfCutDecors = decors.RemoveAll(delegate(Decor d) {
			return d == null;
		});
		GameController.instance.progressionSystem.AddXp(xpPerTutorialDecor * numberOfCutDecors);
	}
	
	public void StartThirdStep()
	{
		StartCoroutine(ThirdStep());
	}	
	
	protected IEnumerator ThirdStep()
	{
		//setup certain guis
		MainGUI.instance.buildMeter.ShowGUIObject();
		MainGUI.instance.buildMeter.BuildingLevelup(delegate() 
		{			
			MoveStep();
		});
		
		
		GameController.instance.ovenController.OvenFromArea(Globals.AreaLevel.area0).ProduceLettersAccesser();
		
		yield return StartCoroutine(WaitRoutine());
		
		ConfirmMenu.instance.PressedButtonEvent += PressedConfirmButton;
		
		yield return StartCoroutine(WaitRoutine());
		
		while (GameController.instance.buildingController.buildingsInScene.Count == 0)
		{
			yield return null;
		}		
		
		//@scenario
		//build a building to get XP
		Building building = GameController.instance.buildingController.buildingsInScene[0];
		building.hourGlass.TimerEvent += this.BuildingTimerFinished;
        yield return StartCoroutine(WaitRoutine());		
		
		finger.EnableFinger();
		finger.SetObjectState(true);
		finger.SetScale(1.0f);
		finger.SetPosition(building.transform.position+new Vector3(0,0.4f,0));
		finger.SetFingerActive();	
		
		while (building.state != Structure.StructureState.StructureNormal)
		{
			yield return null;
		}
		finger.DisableFinger();
		finger.SetObjectState(false);	

		//we level up dude
		GameController.instance.progressionSystem.UnSubscribeToEvents();
		GameController.instance.progressionSystem.AddXp(GameController.instance.progressionSystem.xpPerLevel);
		GameController.instance.progressionSystem.CheckInitialStartConditions();
		
		//generate related dude here
		
		Citizen citizen = GameController.instance.citizenController.AddNewCitizen(building.transform.position, GameController.instance.citizenDatabase.GetCitizen(CitizenDatabase.CitizenType.girl));
		
		GameController.instance.progressionSystem.SubscribeToEvents();
		
		yield return new WaitForSeconds(4);
		
		//cat @scenario
		citizen.wantsItemType = ItemDatabase.Noun.cat;
		
		finger.EnableFinger();
		finger.SetObjectState(true);
		finger.SetScale(1.0f);
		finger.SetFingerActive();
		
		while (GameController.instance.lettersController.spellword == null)
		{
			finger.SetPosition(citizen.transform.position+new Vector3(0,0.3f,0));
	        yield return null;
		}
		finger.DisableFinger();
		finger.SetObjectState(false);
 	
		citizen.collider2D.enabled = false;
		citizen.itemClickable.enabled = false;
		GameController.instance.lettersController.spellword.finishedReachtransformCallback += delegate() {
			
			MoveStep();
		};
		
		yield return StartCoroutine(WaitRoutine());
		
		finger.EnableFinger();
		
		finger.SetScale(1.0f);

		//@scenario
		//give citizen his cat item
		finger.MoveItemToCitizen(GameController.instance.itemController.skyItemsInScene[0].transform);	
		
		
		
		citizen.ReceiveItemEvent += MoveStep;
		
		yield return StartCoroutine(WaitRoutine());
		
		citizen.ReceiveItemEvent -= MoveStep;		
		
		citizen.collider2D.enabled = true;
		citizen.itemClickable.enabled = true;
		
		MainGUI.instance.coin_general.ShowGUIObject();
		MainGUI.instance.coinDisplay.ShowGUIObject();
		MainGUI.instance.coinDisplay.gameObject.SetActive(true);
		
		StartFourthStep();
		yield return null;
	}	
	
	protected void PressedConfirmButton(ConfirmMenu.Status status)
	{
		MoveStep();
		ConfirmMenu.instance.PressedButtonEvent -= PressedConfirmButton;
	}
	
	protected void BuildingTimerFinished(bool b)
	{
		MoveStep();
		GameController.instance.buildingController.buildingsInScene[0].hourGlass.TimerEvent -= this.BuildingTimerFinished;
	}
}
