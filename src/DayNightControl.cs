/*
 * Moves a sun and a moon up and down the upper half of the view and fades sun rays and a night
 * sky, all driven by a looping time of day. Update advances timeOfDay every frame. The coroutine
 * started by StartDayNightRoutine reads it each frame to place both bodies and set both alphas,
 * until StopDayNightRoutine ends it.
 */
using UnityEngine;
using System.Collections;

public class DayNightControl : MonoBehaviour {

	public GameObject theSun;
	public GameObject theMoon;
	
	public SpriteRenderer sunRays;
	public SpriteRenderer nightSky;

	public AnimationCurve sunHeight;
	public AnimationCurve moonHeight;

	
	/// <summary>
	/// Runs from 0 to just under 1 and wraps; both curves are sampled at this value.
	/// </summary>
	public float timeOfDay;

	private float sunMoonPositionDown;
	private float sunMoonPositionUp;

	public float timeSpeed = 0.001f;

	// Update is called once per frame
	void Update () {
		// With timeSpeed 0.001, one full cycle takes 1 / 0.001 = 1000 seconds of game time.
		timeOfDay = (timeOfDay + timeSpeed * Time.deltaTime) % 1f;
	}
	public void StartDayNightRoutine(){
		if(theSun != null && theMoon != null){
			// Started by name so that the matching StopCoroutine string call can stop it.
			StartCoroutine("DayNightRoutine");
		}
	}

	public void StopDayNightRoutine(){
		StopCoroutine("DayNightRoutine");
	}

	protected IEnumerator DayNightRoutine(){
		while ( true ){
			// the heights of the camera that shows the town now
			sunMoonPositionDown = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0f, 0.5f), 0).y;
			sunMoonPositionUp = HelperFunctions.NormalizedScreenPointToWorldPosition(new Vector2(0f, 0.95f), 0).y;
			// Lerp clamps the curve value to 0..1, so 0 puts the body at mid-screen, 1 at 95% of
			// screen height, and 0.5 halfway between.
			theSun.transform.localPosition = new Vector3(theSun.transform.localPosition.x, Mathf.Lerp(sunMoonPositionDown, sunMoonPositionUp, sunHeight.Evaluate(timeOfDay)), theSun.transform.localPosition.z);
			theMoon.transform.localPosition = new Vector3(theMoon.transform.localPosition.x, Mathf.Lerp(sunMoonPositionDown, sunMoonPositionUp, moonHeight.Evaluate(timeOfDay)), theMoon.transform.localPosition.z);

			// The same curve value is used as alpha, so the rays are fully opaque only when the
			// sun curve reaches 1.
			sunRays.color = new Color(sunRays.color.r, sunRays.color.g, sunRays.color.b, sunHeight.Evaluate(timeOfDay));
			nightSky.color = new Color(nightSky.color.r, nightSky.color.g, nightSky.color.b, moonHeight.Evaluate(timeOfDay));

			yield return null;
		}
	}
}
