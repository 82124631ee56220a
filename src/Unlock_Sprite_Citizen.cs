using UnityEngine;

// a newly unlocked citizen on the level up screen, put together from its body parts
public class Unlock_Sprite_Citizen : Unlock_Sprite {
	public SpriteRenderer head;
	public SpriteRenderer body;
	public SpriteRenderer armLeft;
	public SpriteRenderer armRight;
	public SpriteRenderer legLeft;
	public SpriteRenderer legRight;
}
