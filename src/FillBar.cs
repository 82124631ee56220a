using UnityEngine;

public class FillBar : MonoBehaviour {

	public Transform fill;		// set in the inspector; scaled along x
	public float totalFill = 1;

	public void SetFill(float amount) {
		float part = totalFill <= 0 ? 0 : Mathf.Clamp01(amount / totalFill);
		fill.localScale = new Vector3(part, fill.localScale.y, fill.localScale.z);
	}
}
