/*
 * CameraPanning moves its own transform, as coroutines, along straight legs, along curved legs
 * between an area's Bézier points, or with an eased lerp, and it eases the main camera's
 * orthographic size. MainCameraControls treats that size as zoom and works out a rectangle the
 * camera position may occupy at the zoom it is heading to. It clamps requested positions into that
 * rectangle before handing them to its CameraPanning. A zoom request stores targetZoom and
 * recalculates the rectangle before the zoom animation starts, so positions clamped while it runs
 * already fit the final view. Each CameraPanning coroutine sets isPanning while it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable so it can be filled in the inspector: an ordered list of curve end points for one
/// area level.
/// </summary>
[System.Serializable]
public class AreaPanning
{
	public Globals.AreaLevel areaLevel;
	public List<BezierPointContainer> bezierPoints;
}

/// <summary>
/// Relies on startPosition, moveTime and the movement routines inherited from MoveableObject.
/// </summary>
public class CameraPanning : MoveableObject 
{
	public float waitTime;
	
	/// <summary>
	/// Set by every coroutine here. The linear and curved entry points return at once while it is
	/// true, but the lerp and zoom entry points start regardless.
	/// </summary>
	public bool isPanning;
	
	public List<AreaPanning> areaPannings;
	
	protected AreaPanning GetAreaPanning(Globals.AreaLevel areaLevel)
	{
		// Returns the first entry for the level; List.Find gives null when none matches.
		return areaPannings.Find(a => a.areaLevel == areaLevel);
	}
	
	/// <summary>
	/// Default duration used by the MainCameraControls overloads that take no time.
	/// </summary>
	public float standardTimeToLerp = 1;
	
	public void SetupCameraPanning()
	{
		SetupMoveableObject();		
	}	
	
	//Linear Panning
	public void MoveCameraLinearToPosition(Vector2 position)
	{
		// Starts from the inherited startPosition, not from the current position. The Vector2 cast
		// gives z 0.
		MoveLinearToPosition(
			startPosition,
			(Vector3)position,
			moveTime);
	}
	
	public void MoveCameraLinearToPositionsAndBack(Vector3 position, System.Action action)
	{
		List<Vector3> positions = new List<Vector3>();
		positions.Add(position);
		
		MoveCameraLinearToPositionsAndBack(positions, action);
	}
	
	
	/// <summary>
	/// A request made while another linear or curved pan runs is dropped, not queued. The route
	/// uses the inherited moveTime for every leg.
	/// </summary>
	public void MoveCameraLinearToPositionsAndBack(List<Vector3> positions, System.Action action)
	{
		if(isPanning)
			return;
		
		StartCoroutine(MoveCameraLinearToPositions(positions, moveTime, action));
	}
	
	
	protected IEnumerator MoveCameraLinearToPositions(List<Vector3> positions, float timeToMove, System.Action action)
	{				
		// Unity runs a coroutine synchronously up to its first yield, so isPanning is already true
		// when StartCoroutine returns to the caller.
		isPanning = true;
		
		Vector3 currentPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		Vector3 nextPosition = new Vector3(0, 0, transform.position.z);
		
		for(int i = 0; i < positions.Count; i++)
		{
			// Each target keeps the camera's current z, so only x and y change.
			nextPosition = new Vector3(positions[i].x, positions[i].y, transform.position.z);
			
			// Waiting on the nested coroutine makes the legs run one after another instead of all
			// at once.
			yield return StartCoroutine(
			  MoveLinearToPositionRoutine(
				currentPosition,
				nextPosition,
				timeToMove));
			
			// The next leg starts where this one ended, not from the transform.
			currentPosition = nextPosition;
			
			// One frame passes between legs.
			yield return null;
		}
		
		// Snaps to the last point reached. With an empty list this is the starting position, so
		// nothing moves.
		transform.position = currentPosition;
		
		// Cleared before the callback, so the callback can start another pan.
		isPanning = false;
		if(action != null)
			action();
		
		yield return null;
	}
	
	//Quadradtic Curve
	public void MoveCameraCurvedToPositionsAccesser(Globals.AreaLevel areaLevel, System.Action action = null)
	{				
		if(isPanning)
			return;
		
		// Every leg uses the same moveTime, whatever its length.
		StartCoroutine(
			MoveCameraCurvedToPositions(GetAreaPanning(areaLevel).bezierPoints, moveTime, action));
	}
	
	
	protected IEnumerator MoveCameraCurvedToPositions(List<BezierPointContainer> bezierPoint, float timeToMove, System.Action action)
	{		
		isPanning = true;
		
		Vector3 currentPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		Vector3 nextPosition = new Vector3(0, 0, transform.position.z);
		Vector3 nextControlPerpendicularPoint = new Vector3(0, 0, transform.position.z);
		Vector3 nextControlPoint = new Vector3(0,0,0);
		Vector3 nextVector = new Vector3(0,0,0);
		
		for(int i = 0; i < bezierPoint.Count; i++)
		{
			nextPosition = new Vector3(bezierPoint[i].transform.position.x, 
										bezierPoint[i].transform.position.y, 
										transform.position.z);
			
			// The midpoint of the leg. For example, current (0,0) and next (4,2) give (2,1).
			nextControlPoint = new Vector3(
								currentPosition.x - (currentPosition.x - nextPosition.x)/2, 
							    currentPosition.y - (currentPosition.y - nextPosition.y)/2, 
								transform.position.z);
			
			// Points from the end back to the start, e.g. (0,0)-(4,2) gives (-4,-2).
			nextVector = new Vector3(currentPosition.x - nextPosition.x, currentPosition.y - nextPosition.y, 0);
			
			// The control point is the midpoint moved by the vector FindPerpendicularVector
			// returns for this leg and the point's own controlPointDistance.
			nextControlPerpendicularPoint = nextControlPoint + FindPerpendicularVector(nextVector, bezierPoint[i].controlPointDistance);

			// The offset may carry a z; it is reset to the camera's z.
			nextControlPerpendicularPoint = new Vector3(nextControlPerpendicularPoint.x, nextControlPerpendicularPoint.y, transform.position.z);
			
			yield return StartCoroutine(
			  MoveCurvedToPositionRoutine(
				currentPosition, 
				nextPosition, 
				nextControlPerpendicularPoint,
				timeToMove));
			
			currentPosition = new Vector3(nextPosition.x, nextPosition.y, nextPosition.z);
			
			yield return null;
		}
		
		// Unlike the linear route, there is no final snap here; the camera stays wherever the last
		// leg's routine left it.
		isPanning = false;
		if(action != null)
			action();
		
		yield return null;
	}	
	
	//Lerp
	public void LerpCameraToPositionAccesser(Vector3 newPosition, float timeToMove)
	{
		LerpCameraToPositionAccesser(newPosition, timeToMove, null);
	}
	
	public void LerpCameraToPositionAccesser(Vector3 newPosition, float timeToMove, System.Action callback)
	{
		// Does not check isPanning, so it can overlap a running pan on the same transform.
		StartCoroutine(LerpCameraToPosition(newPosition, timeToMove, callback));
	}
	
	protected IEnumerator LerpCameraToPosition(Vector3 newPosition, float timeToMove, System.Action callback)
	{
		isPanning = true;
		
		float endTime = Time.time + timeToMove;				
		// Start and end keep the camera's current z, so the eased z never actually moves.
		Vector3 startPosition = transform.position;			
		Vector3 endPosition = new Vector3(newPosition.x, newPosition.y, transform.position.z);
		
		// The first step is taken one frame later, so progress is already above 0.
		yield return null;
		
		// Progress is elapsed time over timeToMove. For example, timeToMove 1 started at time 10
		// gives 0.25 at time 10.25. The loop stops once Time.time passes endTime, or if no time
		// has elapsed at all.
		while(endTime >= Time.time && timeToMove - (endTime - Time.time) != 0)
		{
			transform.position = new Vector3(Ease.QuadInOut(startPosition.x, endPosition.x  , (timeToMove - (endTime - Time.time))/timeToMove),
				Ease.QuadInOut(startPosition.y, endPosition.y , (timeToMove - (endTime - Time.time))/timeToMove),
				Ease.QuadInOut(startPosition.z, endPosition.z , (timeToMove - (endTime - Time.time))/timeToMove));
			
			yield return null;
		}
		
		// Snaps to the exact end, since the last eased step usually falls short of 1.
		transform.position = endPosition;
		
		if(callback != null)
			callback();
		
		// isPanning stays true for one more frame after the callback, unlike the linear and curved
		// routines.
		yield return null;
		
		isPanning = false;		
	}
	
	//Zoom
	
	public void LerpCameraZoomAccesser(float zoomValue, float timeToZoom)
	{
		LerpCameraZoomAccesser(zoomValue, timeToZoom, null);
	}
	
	public void LerpCameraZoomAccesser(float zoomValue, float timeToZoom, System.Action callback)
	{
		StartCoroutine(LerpCameraZoom(zoomValue, timeToZoom, callback));
	}
	
	protected IEnumerator LerpCameraZoom(float zoomValue, float timeToZoom, System.Action callback)
	{
		isPanning = true;
		
		float endTime = Time.time + timeToZoom;
		// The zoom is read and written through the MainCameraControls singleton, so this object
		// need not sit on the camera itself.
		float startZoom = MainCameraControls.instance.zoom;
		
		// The first pass runs in the same frame with progress 0. Each pass eases from the zoom
		// captured at the start, not from the current zoom.
		while(endTime >= Time.time)
		{
			MainCameraControls.instance.zoom = Ease.QuadInOut(startZoom, zoomValue,  (timeToZoom - (endTime - Time.time))/timeToZoom);
			
			yield return null;
		}
		
		// Lands on the exact requested size after the last eased frame.
		MainCameraControls.instance.zoom = zoomValue;
		
		
		if(callback != null)
			callback();
		
		// Cleared after the callback here, the opposite order from the linear and curved routines.
		isPanning = false;
		
		yield return null;
	}	
}

[RequireComponent(typeof(Camera))]
public class MainCameraControls : MonoBehaviour
{
	private static MainCameraControls _instance;
	/// <summary>
	/// Looked up lazily. Unlike GUICamera, nothing is created, so this returns null when no
	/// MainCameraControls exists in the scene.
	/// </summary>
	public static MainCameraControls instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(MainCameraControls)) as MainCameraControls;
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Must be assigned; every lerp and zoom overload here forwards to it.
	/// </summary>
	public CameraPanning cameraPanning;
	
	// zoom is the camera's orthographic size: minZoom is close in, maxZoom shows the most of the town
	public float minZoom = 3;
	public float maxZoom = 6;
	
	public float startScreenZoom = 6;
	public Vector3 startScreenPosition;
	
	public bool lockCamera;
	
	// the part of the town that is open, in world units
	public Rect levelSize;
	
	// where the camera's transform may go at the zoom it is going to
	protected Rect cameraTransformBounds;
	/// <summary>
	/// The zoom the camera is heading to. Bounds come from this rather than the live zoom, so a
	/// clamp made during a zoom animation fits the final view.
	/// </summary>
	protected float targetZoom;
	
	public float zoom
	{
		// The orthographic size is half the view's height in world units.
		get { return camera.orthographicSize; }
		set { camera.orthographicSize = value; }
	}
	
	void Awake()
	{
		// Must be set before SetLevelSize, because the bounds computed there read targetZoom.
		targetZoom = zoom;
		SetLevelSize();
	}
	
	public void SetLevelSize()
	{
		levelSize = HelperFunctions.GetAvailableGridSize();
		// the grid's height counts rows: the level is the town with the sky its letters float in, as the widest zoom shows it
		levelSize.height = 2 * maxZoom;
		CalculateCameraTransformBounds();
	}
	
	public void CalculateCameraTransformBounds()
	{
		// Cached. Call again after levelSize, screen size or edit mode changes, or ConstrainPoint
		// keeps using the old rectangle.
		cameraTransformBounds = BoundsForZoomLevel(targetZoom);
	}
	
	// in edit mode the centre, where the claws pick, reaches each tile
	protected Rect BoundsForZoomLevel(float zoomLevel)
	{
		bool edit = GameController.instance.interaction.IsEditMode();
		// Half the view's width is the orthographic size times the aspect ratio. For example, zoom
		// 6 on 1920x1080 gives 6 * 1920 / 1080 ≈ 10.67.
		float halfWidth = edit ? 0 : zoomLevel * camera.pixelWidth / camera.pixelHeight;
		float halfHeight = edit ? 0 : zoomLevel;
		// Shrinking the level by half the view keeps the view's edges inside the level when the
		// centre is clamped.
		float xMin = levelSize.xMin + halfWidth, xMax = levelSize.xMax - halfWidth;
		float yMin = levelSize.yMin + halfHeight, yMax = levelSize.yMax - halfHeight;
		// When the view is wider than the level, e.g. a 16-unit level with halfWidth 10.67 (xMin >
		// xMax), the camera is pinned to the level's centre on that axis.
		if(xMin > xMax)
		{
			xMin = xMax = levelSize.center.x;
		}
		if(yMin > yMax)
		{
			yMin = yMax = levelSize.center.y;
		}
		// Width or height may be 0, leaving a single allowed x or y.
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
	
	/// <summary>
	/// Uses the cached rectangle for targetZoom.
	/// </summary>
	public Vector3 ConstrainPoint(Vector3 point)
	{
		return ConstrainPointToBounds(point, cameraTransformBounds);
	}
	
	/// <summary>
	/// Computes a fresh rectangle each call and leaves the cache alone.
	/// </summary>
	public Vector3 ConstrainPointForZoomLevel(Vector3 point, float zoomLevel)
	{
		return ConstrainPointToBounds(point, BoundsForZoomLevel(zoomLevel));
	}
	
	protected Vector3 ConstrainPointToBounds(Vector3 point, Rect bounds)
	{
		// z passes through unchanged.
		return new Vector3(Mathf.Clamp(point.x, bounds.xMin, bounds.xMax), Mathf.Clamp(point.y, bounds.yMin, bounds.yMax), point.z);
	}
	
	public void SetStartScreenCameraSettings()
	{
		lockCamera = true;
		// Sets zoom at once with no animation. Bounds are not recalculated here, so the cache
		// keeps the previous zoom until the next SetLevelSize or zoom request.
		zoom = targetZoom = startScreenZoom;
		transform.position = new Vector3(startScreenPosition.x, startScreenPosition.y, transform.position.z);
	}
	
	public void SetIngameCameraSettings()
	{
		lockCamera = false;
		// Recalculates with the old targetZoom; the zoom call below then moves targetZoom to
		// maxZoom and recalculates again.
		SetLevelSize();
		LerpCameraZoomAccesser(maxZoom);
	}
	
	// moves the camera to the position, kept inside the level when constrain is set
	public void LerpCameraToPositionAccesser(Vector3 position)
	{
		// Defaults: constrained, standardTimeToLerp, no callback. Each shorter overload fills one
		// of these and calls a longer one.
		LerpCameraToPositionAccesser(position, true);
	}
	
	public void LerpCameraToPositionAccesser(Vector3 position, bool constrain)
	{
		LerpCameraToPositionAccesser(position, constrain, cameraPanning.standardTimeToLerp);
	}
	
	public void LerpCameraToPositionAccesser(Vector3 position, bool constrain, System.Action callback)
	{
		LerpCameraToPositionAccesser(position, constrain, cameraPanning.standardTimeToLerp, callback);
	}
	
	public void LerpCameraToPositionAccesser(Vector3 position, bool constrain, float timeToMove)
	{
		LerpCameraToPositionAccesser(position, constrain, timeToMove, null);
	}
	
	public void LerpCameraToPositionAccesser(Vector3 position, bool constrain, float timeToMove, System.Action callback)
	{
		if(constrain)
		{
			// Clamps against the cached bounds, which fit the target zoom rather than the current
			// one.
			position = ConstrainPoint(position);
		}
		cameraPanning.LerpCameraToPositionAccesser(position, timeToMove, callback);
	}
	
	public void LerpCameraZoomAccesser(float zoomValue)
	{
		LerpCameraZoomAccesser(zoomValue, cameraPanning.standardTimeToLerp);
	}
	
	public void LerpCameraZoomAccesser(float zoomValue, float timeToZoom)
	{
		// Must come before CalculateCameraTransformBounds, which reads targetZoom.
		targetZoom = zoomValue;
		CalculateCameraTransformBounds();
		// The callback-less overload is used, so a zoom started from here never notifies anyone.
		cameraPanning.LerpCameraZoomAccesser(zoomValue, timeToZoom);
	}
}
