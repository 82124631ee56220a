using UnityEngine;
using System;
using System.Collections;

public class Structure : SceneObject
{

	public enum StructureState
	{
		StructureNormal,
		StructureConstruction,		// being built: its hour glass runs
		StructurePassive			// taking part in a verb interaction
	}

	public StructureState state;
	public DateTime purchaseTimeStamp;

	public HourGlass hourGlass;		// set in the inspector, a child that shows while it is built

	public LockToGrid lockToGrid
	{
		get { return GetComponent<LockToGrid>(); }
	}

	public HighlightableObject highlightableObject
	{
		get { return GetComponent<HighlightableObject>(); }
	}

	public SpriteRenderer spriteRenderer
	{
		get { return GetComponent<SpriteRenderer>(); }
	}

	protected virtual float buildTime
	{
		get { return 0; }
	}

	protected virtual StateController.StateControllerType controllerType
	{
		get { return StateController.StateControllerType.building; }
	}

	// stands it on the grid and takes its tiles
	public void StructureBaseSetup()
	{
		scenePosition = transform.position;
		if (lockToGrid != null)
		{
			lockToGrid.LockTiles();
		}
		if (hourGlass != null)
		{
			hourGlass.TimerEvent += FinishedConstruction;
		}
	}

	public void SetInitialState(StructureState structureState)
	{
		SetState(structureState);
		if (structureState == StructureState.StructureConstruction && hourGlass != null)
		{
			float built = (float)(DateTime.Now.ToUniversalTime() - purchaseTimeStamp).TotalSeconds;
			hourGlass.StartTimer(Mathf.Max(0, buildTime - built));
		}
	}

	public virtual void SetState(StructureState structureState)
	{
		bool changed = state != structureState;
		state = structureState;
		if (changed && !GameController.instance.isStartScreen)
		{
			GameController.instance.stateController.UpdateState(state, controllerType, identifier);
		}
	}

	protected void FinishedConstruction(bool finished)
	{
		SetState(StructureState.StructureNormal);
	}

	public bool CanEdit()
	{
		return state == StructureState.StructureNormal;
	}

	// takes the structure off the grid before it is destroyed
	public virtual void CleanUpStructure()
	{
		if (lockToGrid != null)
		{
			lockToGrid.UnlockTiles();
		}
		if (hourGlass != null)
		{
			hourGlass.TimerEvent -= FinishedConstruction;
		}
	}

	// grows up from nothing with a bounce over the time, then calls back
	protected IEnumerator PopUp(float time, Action callback)
	{
		Vector3 scale = transform.localScale;
		for (float t = 0; t < 1; t += Time.deltaTime / time)
		{
			transform.localScale = new Vector3(Ease.ElasticOut(0, scale.x, t), Ease.ElasticOut(0, scale.y, t), scale.z);
			yield return null;
		}
		transform.localScale = scale;
		if (callback != null)
		{
			callback();
		}
	}

	public virtual void DestroyStructure()
	{
	}
}
