/*
 * Swaps the sprite to the pressed image on mouse down and back on mouse up, using Unity's mouse
 * callbacks on this object's collider.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {
	
	public Sprite onUp;
	public Sprite onDown;

	private SpriteRenderer spriteRenderer; 
	
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		// Only logs a warning: without a 3D collider those mouse callbacks never fire.
		if ( collider == null ) {
			if ( collider2D != null )
				Debug.LogWarning("The object " + gameObject.name + ", has a 2d collider attached. The ButtonAnimation component will only work with a regular collider");
			else
				Debug.LogWarning("The object " + gameObject.name + ", has no collider. The ButtonAnimation component will only work with a collider");
		}
	}
	
	void OnMouseDown() {
		spriteRenderer.sprite = onDown;
	}
	
	void OnMouseUp() {
		spriteRenderer.sprite = onUp;
	}
	
}
