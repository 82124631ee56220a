using UnityEngine;

// the button that puts a verb tool away without finishing
[RequireComponent(typeof(Clickable))]
public class ExitButton : MonoBehaviour {

	public Clickable clickable {
		get { return GetComponent<Clickable>(); }
	}
}
