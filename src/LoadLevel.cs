/*
 * In the lite version, Unity Ads is initialized on start, in test mode when running in the editor.
 * A coroutine then waits for an ad, shows it and loads the scene named by levelName; otherwise the
 * scene loads at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class LoadLevel : MonoBehaviour {
	public string levelName;

	void Start()
	{
		if(GameController.isLiteVersion && Advertisement.isSupported && !Advertisement.isInitialized && !Advertisement.isInitialized)
		{
			Advertisement.allowPrecache = true;
			var testMode = false;
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				testMode = true;
			}
			
			var gameId = "YOUR_GAME_ID";
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				gameId = "YOUR_IOS_GAME_ID";
			}
			Advertisement.Initialize(gameId, testMode);
			Advertisement.debugLevel = Advertisement.DebugLevel.DEBUG;
		}
		
		StartCoroutine(Restart());
	}
	
	IEnumerator Restart()
	{
		if(GameController.isLiteVersion && Advertisement.isInitialized && Advertisement.isSupported)
		{
			var startTime = Time.time;
			while(!Advertisement.isReady())
			{
				// Gives up after 10 seconds so that a missing ad cannot block loading.
				if(Time.time - startTime > 10)
				{
					break;
				}
				yield return null;
			}
		
			// Checked again because the wait loop may have ended on timeout.
			if(Advertisement.isReady())
			{
				Advertisement.Show();
				while(Advertisement.isShowing)
				{
					yield return null;
				}
			}
		}
		Application.LoadLevel(levelName);
	}
}
