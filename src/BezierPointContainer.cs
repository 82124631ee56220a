using UnityEngine;

// a point the camera pans through, placed in the scene; the curve towards it bends by controlPointDistance
public class BezierPointContainer : MonoBehaviour {
	public float controlPointDistance;
}
