/*
 * Holds a letter at a fixed length below a start point and keeps a rope object between them.
 * Setting a new target turns off the new letter's floating. It turns the old letter's floating
 * back on only when no other grapper holds it, and shows the rope only while something is held.
 */
using UnityEngine;
using System;

public class RopeGrapper : MonoBehaviour {

	public Vector3 startPointOffset;
	public float ropeLength = 1f;

	protected Transform attachTo;
	protected Rope _rope;

	public Rope rope {
		get {
			if (_rope == null) {
				// Found among the children, or made as a new child on first use, then tied back to
				// this grapper.
				_rope = GetComponentInChildren<Rope>();
				if (_rope == null) {
					GameObject ropeObject = new GameObject("Rope");
					ropeObject.transform.parent = transform;
					_rope = ropeObject.AddComponent<Rope>();
				}
				_rope.ropeGrapper = this;
			}
			return _rope;
		}
	}

	public Transform GetAttachTo() {
		return attachTo;
	}

	// takes hold of the letter, or lets go of it with null, so it floats again unless another rope holds it
	public void SetAttachTo(Transform target) {
		Transform held = attachTo;
		if (held != null && !Array.Exists(FindObjectsOfType<RopeGrapper>(), g => g != this && g.attachTo == held)) {
			SetFloating(held, true);
		}
		attachTo = target;
		if (attachTo != null) {
			SetFloating(attachTo, false);
		}
		rope.gameObject.SetActive(attachTo != null);
	}

	static void SetFloating(Transform letter, bool state) {
		FloatingInSky floating = letter.GetComponent<FloatingInSky>();
		if (floating != null) {
			floating.enabled = state;
		}
	}

	void Update() {
		if (attachTo != null) {
			Vector3 start = transform.position + startPointOffset;
			attachTo.position = new Vector3(start.x, start.y - ropeLength, attachTo.position.z);
			rope.transform.position = start + new Vector3(0, -ropeLength / 2, 0);
		}
	}
}
