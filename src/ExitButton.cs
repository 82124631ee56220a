using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class ExitButton : MonoBehaviour {

	/// <summary>
	/// A clickable exit button; other code adds handlers to its Clickable.
	/// </summary>
	public Clickable clickable {
		get { return GetComponent<Clickable>(); }
	}
}
