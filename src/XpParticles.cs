/*
 * Plays a sound on start, flies the particle along a curve to the GUI build meter, then stops
 * emitting, runs the optional callback once and destroys itself a second later.
 */
using UnityEngine;
using System.Collections;

public class XpParticles : MoveScaleAbleObject {
	
  private System.Action _callback;
  
	void Start () {
		AudioController.instance.PlaySoundEffectNow( "XP Goes to Counter" );
	}
	
  public void InitiateXpParticle() {
		InitiateXpParticle(null);
	}
	
  public void InitiateXpParticle( System.Action callback ) {
		_callback = callback;
		MoveCurvedToPosition(transform.position, MainGUI.instance.buildMeter.transform.position, -5, Callback);
	}
	
  void Callback () {
		StartCoroutine(ReachedXpBar());
	}
	
  IEnumerator ReachedXpBar () {
		particleSystem.enableEmission = false;
		if (_callback != null) {
			_callback();
			_callback = null;
		}
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
	
}
