/*
 * Marks a point the camera pans to; BuildGame places one for each area.
 */
using UnityEngine;

public class BezierPointContainer : MonoBehaviour {
	public float controlPointDistance;
}
