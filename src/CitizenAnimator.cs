/*
 * Drives a citizen's Animator through one bool per animation and swaps the body and head sprites
 * to match. SetupAnimation has to come first for the sprites, since until then the setter only
 * sets the bools.
 */
using UnityEngine;

public class CitizenAnimator : MonoBehaviour {

	public enum playAnimation {
		walk,
		happy,
		sad,
		pickedup,
		fly,
		tickled
	}

	public Animator animator;
	public SpriteRenderer bodyRenderer;
	public SpriteRenderer headRenderer;
	public SpriteRenderer armLeftRenderer;
	public SpriteRenderer armRightRenderer;
	public SpriteRenderer legLeftRenderer;
	public SpriteRenderer legRightRenderer;

	protected CitizenData citizenData;
	protected playAnimation _playanimation = playAnimation.walk;

	// sets the animator's parameter of that name, and shows the face that goes with it
	public playAnimation playanimation {
		get { return _playanimation; }
		set {
			_playanimation = value;
			foreach (playAnimation p in System.Enum.GetValues(typeof(playAnimation))) {
				animator.SetBool(p.ToString(), p == value);
			}
			if (citizenData == null) {
				return;
			}
			// Only pickedup uses the picked-up body; every other animation uses the normal one.
			bodyRenderer.sprite = value == playAnimation.pickedup ? citizenData.bodyPickedup : citizenData.body;
			// Happy and tickled share the happy head, and pickedup and fly share the picked-up
			// head; walk falls to the normal head.
			switch (value) {
			case playAnimation.happy:
			case playAnimation.tickled:
				headRenderer.sprite = citizenData.headHappy;
				break;
			case playAnimation.sad:
				headRenderer.sprite = citizenData.headSad;
				break;
			case playAnimation.pickedup:
			case playAnimation.fly:
				headRenderer.sprite = citizenData.headPickedup;
				break;
			default:
				headRenderer.sprite = citizenData.headNormal;
				break;
			}
		}
	}

	/// <summary>
	/// The arms and legs are set once here, and the closing walk sets the body and head.
	/// </summary>
	public void SetupAnimation(CitizenData citizenData) {
		this.citizenData = citizenData;
		armLeftRenderer.sprite = citizenData.armLeft;
		armRightRenderer.sprite = citizenData.armRight;
		legLeftRenderer.sprite = citizenData.legLeft;
		legRightRenderer.sprite = citizenData.legRight;
		playanimation = playAnimation.walk;
	}
}
