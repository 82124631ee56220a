/*
 * Unlock_Sprite holding separate renderers for a citizen's head, body, arms and legs.
 */
using UnityEngine;

public class Unlock_Sprite_Citizen : Unlock_Sprite {
	public SpriteRenderer head;
	public SpriteRenderer body;
	public SpriteRenderer armLeft;
	public SpriteRenderer armRight;
	public SpriteRenderer legLeft;
	public SpriteRenderer legRight;
}
