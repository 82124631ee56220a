using UnityEngine;
using System;
using System.Collections.Generic;

public class Creature : MovingActor
{

	public float pointReachedDistance = 0.1f;
	public float collisionDistance = 1f;
	public bool tryToStayOnScreen;

	public SpriteRenderer itemSpriteRenderer;		// shows the item it wants

	protected List<Vector2> currentPath = new List<Vector2>();
	protected event Action OnPathReachedGoal;

	protected ItemDatabase.Noun _wantsItemType = ItemDatabase.Noun.none;
	public ItemDatabase.Noun wantsItemType
	{
		get { return _wantsItemType; }
		set
		{
			_wantsItemType = value;
			if (itemSpriteRenderer != null)
			{
				ItemData item = value == ItemDatabase.Noun.none ? null : GameController.instance.itemDatabase.GetItem(value);
				itemSpriteRenderer.sprite = item == null ? null : item.sprite;
				itemSpriteRenderer.enabled = item != null;
			}
		}
	}

	public Animator animator
	{
		get { return GetComponentInChildren<Animator>(); }
	}

	public RuntimeAnimatorController animatorController
	{
		get { return animator.runtimeAnimatorController; }
		set { animator.runtimeAnimatorController = value; }
	}

	// where it is going: the end of its path
	public Vector2 targetPos
	{
		get { return currentPath.Count > 0 ? currentPath[currentPath.Count - 1] : new Vector2(targetXPos, targetYPos); }
	}

	// moving it moves what it walks from too
	public override Vector2 scenePosition
	{
		get { return base.scenePosition; }
		set
		{
			position = value;
			SetTransformPosition();
		}
	}

	void Awake()
	{
		position = transform.position;
	}

	protected void SetupCreature()
	{
		position = transform.position;
		if (itemSpriteRenderer == null)
		{
			Transform item = transform.FindChild("item");
			if (item != null)
			{
				itemSpriteRenderer = item.GetComponent<SpriteRenderer>();
			}
		}
		Clickable clickable = GetComponent<Clickable>();
		if (clickable != null)
		{
			clickable.interAct += Clicked;
		}
	}

	void Clicked(MouseTouchState mouseTouchState, ref bool used)
	{
		ClickedCreature();
	}

	protected virtual void ClickedCreature()
	{
	}

	// a path to a tile picked at random, on the screen when it tries to stay there
	public void ConstructNewPath()
	{
		GridTile start = TheGrid.instance.GetNearestGridTile(scenePosition, true);
		if (start == null || PathFindingController.instance.pathPositions == null || PathFindingController.instance.pathPositions.Count < 2)
		{
			currentPath = new List<Vector2>();
			return;
		}
		GridTile goal = PathFindingController.instance.GetRandomAvailableTile();
		for (int i = 0; i < 10 && tryToStayOnScreen && !HelperFunctions.IsWorldPointOnScreen(goal.transform.position); i++)
		{
			goal = PathFindingController.instance.GetRandomAvailableTile();
		}
		currentPath = goal == start ? new List<Vector2>() : PathFindingController.instance.GetPathPositions(start, goal);
	}

	// a path over the grid towards the point, the last step straight to it
	public void ConstructNewPath(Vector3 target)
	{
		GridTile start = TheGrid.instance.GetNearestGridTile(scenePosition, true);
		GridTile goal = TheGrid.instance.GetNearestGridTile(target, true);
		currentPath = start == null || goal == null || start == goal ? new List<Vector2>() : PathFindingController.instance.GetPathPositions(start, goal);
		currentPath.Add(target);
	}

	// the next point of the path; at the end of the path it says so and finds a new one
	protected void FindNewTarget()
	{
		if (currentPath.Count == 0)
		{
			if (OnPathReachedGoal != null)
			{
				OnPathReachedGoal();
			}
			ConstructNewPath();
			if (currentPath.Count == 0)
			{
				return;
			}
		}
		targetXPos = currentPath[0].x;
		targetYPos = currentPath[0].y;
		currentPath.RemoveAt(0);
	}

	public bool CollidesWithCreature(Vector3 worldPosition)
	{
		return Vector2.Distance(worldPosition, scenePosition) < collisionDistance;
	}

	public virtual bool WantsItem(ItemDatabase.Noun itemType)
	{
		return wantsItemType == itemType;
	}

	public virtual bool ReceiveItem(ItemDatabase.Noun itemType)
	{
		return false;
	}
}
