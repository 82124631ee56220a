/*
 * Opens or closes a door by setting the animator's Open flag.
 */
using UnityEngine;

public class MonsterHouse : MonoBehaviour {

	public void OpenDoor() {
		GetComponent<Animator>().SetBool("Open", true);
	}

	public void CloseDoor() {
		GetComponent<Animator>().SetBool("Open", false);
	}
}
