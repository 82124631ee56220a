/*
 * Builds the animated start screen from a bundled save file. SetupStartScreen hides the gameplay
 * GUI, locks the camera and loads the TextAsset through StateController, which calls
 * LoadStartScreenState. That starts a routine which places the camera and city sign, zeroes the
 * coins, and creates roads, buildings, decor, slime and fart clouds invisibly. The routine then
 * sorts these objects and reveals each one with an elastic scale bounce, pops in the citizens, and
 * finally spawns four monsters on random roads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartScreenController : MonoBehaviour
{
	public TextAsset saveFile;

	#region startscreen
	public void SetupStartScreen()
	{
		MainGUI.instance.HideGUI();
		Interactable.SetAllowedNone();
		Interactable.AddAllowed(Interactable.Position.LowerGUI);
		
		MainCameraControls.instance.lockCamera = true;
		
		// The routine runs up to its first yield inside this call, so the camera lerp, sign setup
		// and object creation happen before SetStartScreenCameraSettings below.
		GameController.instance.stateController.LoadGameState(LoadStartScreenState, saveFile);
		
		MainCameraControls.instance.SetStartScreenCameraSettings();
	}

	public void LoadStartScreenState(GameState gameState)
	{
		StartCoroutine(LoadStartScreenStateRoutine(gameState));
	}

	protected IEnumerator LoadStartScreenStateRoutine(GameState gameState)
	{
		

		MainCameraControls.instance.LerpCameraToPositionAccesser(new Vector2(gameState.cameraPositionX, gameState.cameraPositionY), true, 0);
		GameController.instance.citySignController.SetupFromSaveFile(gameState.cityName, gameState.avatarID);
		GameController.instance.editorController.DestroyEditorObjects();
		
		CoinController.instance.SetCoins(0);
		
		// Objects of all five kinds are collected into one list so they animate as a single
		// sequence. ReadyForAnimation makes each one transparent first.
		var startscreenObjects = new List<GameObject>();

		//load in gamestate without starting the objects
		startscreenObjects.AddRange(ReadyForAnimation(GameController.instance.roadController.SetupListOfBackendObjects<RoadBackendObject>(gameState.roads)));
		startscreenObjects.AddRange(ReadyForAnimation(GameController.instance.buildingController.SetupListOfBackendObjects<BuildingBackendObject>(gameState.buildings)));
		startscreenObjects.AddRange(ReadyForAnimation(GameController.instance.decorController.SetupListOfBackendObjects<DecorBackendObject>(gameState.decors)));
		startscreenObjects.AddRange(ReadyForAnimation(GameController.instance.slimeController.SetupListOfBackendObjects<ControllerBackendObject>(gameState.slime)));
		startscreenObjects.AddRange(ReadyForAnimation(GameController.instance.fartCloudcontroller.SetupListOfBackendObjects<ControllerBackendObject>(gameState.fartClouds)));

		//sort list based on y position in world, order of animation is based on this position
		startscreenObjects.Sort(delegate(GameObject obj1, GameObject obj2)
		                        {
			// The comparison is reversed (obj2 against obj1), which gives descending y. For
			// example, y values 3, -1 and 5 animate in the order 5, 3, -1.
			Vector3 toCompare = obj2.transform.position;
			return toCompare.y.CompareTo(obj1.transform.position.y);
		});

		yield return null;
		//animate each gameobject to pop up
		AudioController.instance.PlaySoundEffectNow("Intro - Buildings pop up");
		// At 0.05 s per object, 40 objects take about 2 s before the citizens start.
		yield return StartCoroutine(AnimateListOfGameObjects(startscreenObjects, 0.05f, 0));
		
		//animate the citizens
		yield return StartCoroutine(AnimateListOfGameObjects(GameController.instance.citizenController.SetupListOfBackendObjects<CitizenBackendObject>(gameState.citizen), 0.4f, 0));

		//get startpoints
		var fartMonsterStartPosition = GameController.instance.roadController.roadsInScene[Random.Range(0, GameController.instance.roadController.roadsInScene.Count)].transform.position;
		// Each start point is an independent random index in [0, roadsInScene.Count), so two
		// monsters can share a road.
		var slimeMonsterStartPosition = GameController.instance.roadController.roadsInScene[Random.Range(0, GameController.instance.roadController.roadsInScene.Count)].transform.position;
		var tickleMonsterStartPosition = GameController.instance.roadController.roadsInScene[Random.Range(0, GameController.instance.roadController.roadsInScene.Count)].transform.position;
		var thiefMonsterStartPosition = GameController.instance.roadController.roadsInScene[Random.Range(0, GameController.instance.roadController.roadsInScene.Count)].transform.position;
		
		//add monster
		GameController.instance.monsterController.AddMonster(fartMonsterStartPosition, MonsterDatabase.MonsterType.fart);
		GameController.instance.monsterController.AddMonster(slimeMonsterStartPosition, MonsterDatabase.MonsterType.slime);
		GameController.instance.monsterController.AddMonster(thiefMonsterStartPosition, MonsterDatabase.MonsterType.thief);
		GameController.instance.monsterController.AddMonster(tickleMonsterStartPosition, MonsterDatabase.MonsterType.tickle);
	}

	private List<GameObject> ReadyForAnimation(List<GameObject> objects)
	{
		foreach (GameObject g in objects)
		{
			// Unlike AnimateListOfGameObjects, this has no null check, so every object passed here
			// must have a SpriteRenderer.
			g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		}

		return objects;
	}

	protected IEnumerator AnimateListOfGameObjects(List<GameObject> objects, float delayBetweenObjects, float startdelay)
	{
		yield return new WaitForSeconds(startdelay);
		foreach (GameObject g in objects)
		{
			var sr = g.GetComponent<SpriteRenderer>();
			if(sr != null)
				sr.color = new Color(1, 1, 1, 1);

			// The bounce is not awaited, so the bounces of consecutive objects overlap.
			StartCoroutine(BounceTransform(g.transform));

			yield return new WaitForSeconds(delayBetweenObjects);
		}
	}

	protected IEnumerator BounceTransform(Transform target)
	{
		float speed = 0.5f;
		// The current scale is taken as the target the bounce settles on.
		Vector3 endScale = target.transform.localScale;
		
		float t = 0;
		// With speed 0.5, t reaches 1 after about 2 seconds.
		while (t < 1.0f)
		{
			// x and y ease up from 0, while z eases from 1 to its end value.
			target.localScale = new Vector3(Ease.ElasticOut(0, endScale.x, t), Ease.ElasticOut(0, endScale.y, t), Ease.ElasticOut(1, endScale.z, t));
			
			yield return null;
			
			t += Time.deltaTime * speed;
		}
		
		// The loop can stop with t just past 1, so the exact original scale is restored.
		target.localScale = endScale;
	}
	#endregion

}
