/*
 * Drives a builder character that appears, loops idle and passive animations with a highlight, and
 * on a click (or automatically one second after activation) unfolds a blueprint for the structure
 * most recently unlocked by the progression system. OpenBuilder plays a sound, scales the object
 * up, activates it and hides the main GUI. ActivateBuilder enables the components and sets
 * builderState, which ClickedBuilder checks and clears so the blueprint opens only once per
 * activation. Setup must run first so the click handler is attached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Builder : AnimatedClickableGUIObject
{
	
	public string idleAnimName;
	public string activeAnimName;
	public string passiveAnimName;
	
	protected bool _builderState = false;
	
	public BuildingBluePrint buildingBluePrint;
	
	public bool builderState
	{
		get
		{
			return _builderState;
		}
		set
		{
			_builderState = value;
		}
	}
	
	/// <summary>
	/// Returns the first clip-state entry of animator layer 0.
	/// </summary>
	protected AnimationInfo _currentAnimationInfo
    { 
        get
        {
            AnimationInfo[] infoArray;
            infoArray = animator.GetCurrentAnimationClipState( 0 );    //get refs to all clips in the default layer (layer index 0)
            return infoArray[0]; 
        }
    }
	
	public void Setup()
	{
		SetupScaleAbleObject();
		
		// Subscribes the click handler; calling Setup again would add it a second time.
		clickable.interAct += ClickedBuilder;
	}
	
	protected void ClickedBuilder( MouseTouchState mouseTouchState, ref bool used)
	{
		// builderState is true only between ActivateBuilder and the first handled click, whether
		// that click is real or the timed one from WaitForPressTimer.
		if( builderState )
		{
			AudioController.instance.PlaySoundEffectNow("Blueprint Unfolds");
			StructureData newStructureData = GameController.instance.progressionSystem.unlockedStructure;
			
			// The blueprint coroutine receives the unlocked structure's data and the builder's
			// position.
			buildingBluePrint.StartCoroutineAccesser( newStructureData, transform.position );
			
			// Stopping by name works only because ActivateBuilder started AnimationRoutine by its
			// string name.
			StopCoroutine( "AnimationRoutine" );
			
			animator.SetBool( idleAnimName, false );
			animator.SetBool( passiveAnimName, false );
			animator.SetBool( activeAnimName, true );
			
			// Clearing the flag makes any later click, including the delayed automatic one, only
			// mark the event as used.
			builderState = false;
		}
		
		used = true;
	}
	
	public void OpenBuilder()
	{
		AudioController.instance.PlaySoundEffectNow("Builder Guy Appears");
		ScaleObjectUp();
		ActivateBuilder();
		MainGUI.instance.RememberVisibleGUI();
		MainGUI.instance.HideGUI();
	}
	
	public void ActivateBuilder()
	{
		SetComponentsState( true );
		
		animator.SetBool( activeAnimName, false );
		
		StartCoroutine( "AnimationRoutine" );
		
		// Schedules a simulated click one second after activation.
		StartCoroutine( WaitForPressTimer() );
	}
	
	public void DeactivateBuilder()
	{
		SetComponentsState( false );
	}
	
	/// <summary>
	/// Toggles collider, renderer, animator and Clickable together and sets builderState to the
	/// same value, so a hidden builder is never clickable or in the active state.
	/// </summary>
	protected void SetComponentsState( bool b )
	{
		collider2D.enabled = b;
		spriteRenderer.enabled = b;
		animator.enabled = b;
		clickable.enabled = b;
		
		builderState = b;
	}
	
	/// <summary>
	/// Loops until stopped: 1 s idle with a white highlight, then 4.5 s passive with the highlight
	/// off.
	/// </summary>
	protected IEnumerator AnimationRoutine()
	{
		while( true )
		{

			highlightableObject.ConstantOn (Color.white);

			animator.SetBool( idleAnimName, true );
			animator.SetBool( passiveAnimName, false );
			
			yield return new WaitForSeconds( 1 );
			
			highlightableObject.ConstantOff ();

			animator.SetBool( idleAnimName, false );
			animator.SetBool( passiveAnimName, true );
			
			yield return new WaitForSeconds( 4.5f );
			
			yield return null;
		}
	}
	
	protected IEnumerator WaitForPressTimer()
	{
		yield return new WaitForSeconds( 1f );
		
		bool notUsed = false;
		// Feeds a default MouseTouchState; the used flag written by ClickedBuilder is discarded.
		ClickedBuilder( new MouseTouchState(), ref notUsed );
		
		yield return null;
	}
	
	
	protected IEnumerator ClickedAnimationRoutine()
	{
		animator.SetBool( idleAnimName, false );
		animator.SetBool( passiveAnimName, false );
		animator.SetBool( activeAnimName, true );
		
		yield return null;
	}
	
	protected HighlightableObject _highlightableObject;

	public HighlightableObject highlightableObject
	{
		get
		{
			if( _highlightableObject == null )
			{
				_highlightableObject = GetComponent<HighlightableObject>();
			}
			return _highlightableObject;
		}
	}
}
