using UnityEngine;

// where a monster lives; its door opens when the monster goes in or out
public class MonsterHouse : MonoBehaviour {

	public void OpenDoor() {
		GetComponent<Animator>().SetBool("Open", true);
	}

	public void CloseDoor() {
		GetComponent<Animator>().SetBool("Open", false);
	}
}
