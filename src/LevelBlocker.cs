/*
 * A component with no members; only its type is added to objects.
 */
using UnityEngine;

public class LevelBlocker : MonoBehaviour {
}
