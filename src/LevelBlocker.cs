using UnityEngine;

// what stands in the way to an area that is not open yet, placed in the scene
public class LevelBlocker : MonoBehaviour {
}
