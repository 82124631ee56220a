/*
 * A clickable pickup that, on its first interaction, flies toward the on-screen position of the
 * object tagged "xpBar", grants one XP, then hides itself and is destroyed. Start subscribes
 * OnInteract to the Clickable. OnInteract unsubscribes before starting GoToXpBar, so later clicks
 * cannot start a second flight or award XP twice.
 */
using UnityEngine;
using System.Collections;

public class Banana : MonoBehaviour
{
	public AnimationCurve pickUpXSpeed;
	public AnimationCurve pickUpYSpeed;
	
	private float pickUpSpeed = 1.5f;
	
	void Start()
	{
		GetComponent<Clickable>().interAct+=OnInteract;
	}

	public void OnInteract(MouseTouchState mouseTouchState,ref bool used)
	{
		GetComponent<Clickable>().interAct-=OnInteract;
		StartCoroutine( GoToXpBar() );
		used = true;
	}

	IEnumerator GoToXpBar()
	{
		GetComponentInChildren<ParticleSystem>().enableEmission = true;
		GameObject xpBar = GameObject.FindGameObjectWithTag("xpBar"); 
		
		// The bar's world position is projected to a screen point through the GUI camera, then
		// mapped back into world space at depth 0, so the target is where the bar appears on
		// screen.
		Vector3 gotoPos = HelperFunctions.ScreenPointToWorldPosition( HelperFunctions.WorldToScreenPoint( xpBar.transform.position , GUICamera.instance.camera), 0f);
		
		Vector3 startPos = transform.position; 
		float time = 0;
		
    	
		while (time < 1)
		{
			// Both curves are sampled at the same normalized time; x and z follow pickUpXSpeed and
			// y follows pickUpYSpeed.
			transform.position = new Vector3( Mathf.Lerp(startPos.x, gotoPos.x, pickUpXSpeed.Evaluate(time)), Mathf.Lerp(startPos.y, gotoPos.y, pickUpYSpeed.Evaluate(time)), Mathf.Lerp(startPos.z, gotoPos.z, pickUpXSpeed.Evaluate(time)) );
			yield return new WaitForEndOfFrame();
			// With pickUpSpeed 1.5, time reaches 1 after about 0.67 seconds of frames.
			time+=Time.deltaTime*pickUpSpeed;
		}
		
		GameController.instance.progressionSystem.AddXp(1);
		
		GetComponentInChildren<ParticleSystem>().enableEmission = false;
		GetComponent<SpriteRenderer>().enabled = false;
		
		// After emission stops and the sprite is hidden, the object lingers for 5 seconds before
		// it is destroyed.
		yield return new WaitForSeconds(5);
		Destroy(gameObject);
	}
}
