/*
 * Plays an intro animation, loads the next scene in the background while it runs, and switches to
 * that scene once the video ends and loading is nearly done. Start chooses between the expiry
 * message that OnGUI draws and the DoIntroScreen coroutine. The two never both run, because the
 * coroutine starts only while expired stays false.
 */
using UnityEngine;
using System.Collections;

public class IntroScreen : MonoBehaviour {
	
	public Animator video;
	public TextMesh loadingText;
	public Texture2D[] videoTextures;
	public AudioClip videoAudio;
	
	public bool activateTimeBasedKillswitch = false;
	
	public int thisYear = 0;
	public int thisMonth = 0;
	public int thisDay = 0;
	
	protected bool expired = false;
	
	// Use this for initialization
	void Start () 
	{
		
		if( activateTimeBasedKillswitch ) {
			System.DateTime time = System.DateTime.Now.ToUniversalTime();
			// When the switch is on, the three date fields must form a valid date, because the
			// DateTime constructor throws on values such as zero. The build counts as expired once
			// the current time is more than thirty days past that date.
			System.DateTime killSwitchTime = new System.DateTime( thisYear, thisMonth, thisDay ).AddDays( 30 );
			
			if( System.DateTime.Compare( time, killSwitchTime ) > 0 ) {
				expired = true;
			}
			else {
				loadingText.text = string.Empty;
				StartCoroutine( DoIntroScreen() );
			}
		}
		else {
			loadingText.text = string.Empty;
			StartCoroutine( DoIntroScreen() );
		}
	}
	
	void OnGUI() {
		if( expired ) {
			GUI.color = Color.black;
			GUILayout.BeginArea( new Rect( 0, 0, Screen.width, Screen.height ) );
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label( "This build is no longer valid" );
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
	
	IEnumerator DoIntroScreen() {
		yield return new WaitForSeconds( 1f );
		video.SetBool( "play video", true );
		
		Debug.Log( "Wait for video to start" );
		while( !video.GetCurrentAnimatorStateInfo( 0 ).IsName( "video" ) ) {
			yield return null;
		}
		
		Debug.Log( "Start level loading" );
		var levelLoad =  Application.LoadLevelAsync( "scene" );
		// Holding activation keeps the loaded scene from replacing this one until the last line of
		// the coroutine.
		levelLoad.allowSceneActivation = false;
		
		Debug.Log( "Wait for video to finish or user presses screen" );
		while( video.GetCurrentAnimatorStateInfo( 0 ).IsName( "video" ) ) {
			if( Input.GetMouseButton( 0 ) ) {
				video.SetBool( "end", true );
			}
			
			yield return null;
		}
		
		foreach( var tex in videoTextures ) {
			Resources.UnloadAsset( tex );
		}
		Resources.UnloadAsset( videoAudio );
		
		yield return null;
		
		Debug.Log( "Wait for loading to complete" );
		// With activation held, Unity stops reporting progress at 0.9, so that value marks the
		// ready point. For example, progress 0.45 lerps to 45 and shows "Loading: 45%".
		while( levelLoad.progress < 0.9f ) {
			loadingText.text = "Loading: " + (int)Mathf.Lerp( 0f, 100f, levelLoad.progress ) + "%";
			yield return null;
		}
		
		loadingText.text = "Loading: Almost done";
		
		Debug.Log( "Change scene" );
		levelLoad.allowSceneActivation = true;
	}
}
